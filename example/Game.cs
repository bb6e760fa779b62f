// The host's part, which Unity plays in the game: it builds the scene that the scripts' public fields name,
// with blank placeholder assets, then runs the frame loop of stubs/UnityEngine on commands from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Game {
	public static void Main(string[] args) {
		// Invariant culture makes float.Parse in Command and the "0.00" formats in State use a dot
		// on any machine, so the same input gives the same output everywhere.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length > 0) {
			// A seed makes Random.value repeat its sequence on every run; a seed that is not an
			// integer throws here, before the scene exists, and nothing catches it.
			UnityEngine.Random.InitState(int.Parse(args[0]));
		}
		BallMotion ball = Build();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Command(ball, line);
		}
	}

	public static BallMotion Build() {
		// Clearing first empties the object list, the input and the clock, so a second Build keeps
		// none of the old objects.
		Engine.Clear();
		BallMotion.bTouch = false; //a new game has seen no finger yet
		Texture2D tex = new Texture2D(1024, 1024), texHeight = new Texture2D(512, 512);

		GameObject bana = new GameObject("Bana");
		bana.transform.localScale = new Vector3(30.6f, 1f, 30.6f); //51 by 51 vertices, 1/51 apart, span 30 units
		// The collider gets no sharedMesh here, and Physics.Raycast skips a collider without one,
		// so rays find this course only once a mesh is assigned to it.
		bana.AddComponent<MeshCollider>();
		BanaScript course = bana.AddComponent<BanaScript>();

		GameObject water = new GameObject("Water");
		Vector3[] sea = new Vector3[11 * 11]; //the waves take rows of 11
		for (int i = 0; i < sea.Length; i++) {
			// Vertex i sits at column i % 11 and row i / 11; the integer division comes before the
			// float multiply, so i = 25 gives x = 3 * 3 = 9 and z = 2 * 3 = 6.
			sea[i] = new Vector3(i % 11 * 3f, -0.1f, i / 11 * 3f);
		}
		water.AddComponent<MeshFilter>().mesh = new Mesh { vertices = sea };
		water.AddComponent<MeshRenderer>();

		GameObject oBall = new GameObject("Ball");
		oBall.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		oBall.AddComponent<Rigidbody>();
		oBall.AddComponent<AudioSource>();
		BallMotion ball = oBall.AddComponent<BallMotion>();

		// Frame sends Start, Update and OnGUI to objects in the order they were created, so the
		// camera's scripts run after the ball's in each frame.
		GameObject cam = new GameObject("Main Camera");
		cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraScript>().oBall = oBall;

		course.oBall = oBall;
		course.oWater = water;
		course.tex = ball.tex = tex;
		course.texH = ball.texHeight = texHeight;
		course.oCam = ball.oCam = cam;
		course.startPos = new GameObject("Start");
		// The Transform is shared, not copied, so moving the Start object moves the point the ball
		// is reset to.
		ball.resetPosition = course.startPos.transform;
		course.holePos = ball.oHole = new GameObject("Hole");
		course.flagga = new GameObject("Flag");
		ball.oSpotlight = With<Light>("Spotlight");
		ball.oDirectionalLight = With<Light>("Directional Light");
		ball.oHighlight = With<MeshRenderer>("Highlight");
		ball.oBallShadow = With<MeshRenderer>("Ball Shadow");
		ball.oBeam = With<LineRenderer>("Beam");
		ball.audioLaunch1 = new AudioClip { name = "launch1" };
		ball.audioLaunch2 = new AudioClip { name = "launch2" };
		ball.audioLaunch3 = new AudioClip { name = "launch3" };
		ball.audioLaunch4 = new AudioClip { name = "launch4" };
		ball.audioLaunch5 = new AudioClip { name = "launch5" };
		ball.audioRough = new AudioClip { name = "rough" };
		return ball;
	}

	static GameObject With<T>(string name) where T : Component, new() {
		GameObject g = new GameObject(name);
		g.AddComponent<T>();
		return g;
	}

	// one line of input
	public static void Command(BallMotion ball, string line) {
		// Empty entries are dropped, so extra spaces do not shift the words, and a blank line
		// gives no words, which the empty case ignores.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length == 0 ? "" : w[0]) {
			case "": break;
			case "frames":
				for (int i = int.Parse(w[1]); i > 0; i--) {
					Engine.Frame();
				}
				break;
			case "mouse": Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f); break;
			case "down": Input.mouseButtons[int.Parse(w[1])] = true; break;
			case "up": Input.mouseButtons[int.Parse(w[1])] = false; break;
			case "touch": Input.touches = new Touch[] { new Touch { position = new Vector2(float.Parse(w[1]), float.Parse(w[2])) } }; break;
			case "untouch": Input.touches = new Touch[0]; break;
			// GetKeyUp sees the key only during the next frame, whose end clears it; an unknown
			// key name makes Enum.Parse throw ArgumentException.
			case "key": Input.ReleaseKey(Enum.Parse<KeyCode>(w[1])); break;
			case "state": State(ball); break;
			case "save": Save(ball.tex, w[1]); break;
			default: Console.WriteLine("unknown command: " + line); break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			Console.WriteLine("missing or bad value: " + line);
		}
	}

	static void State(BallMotion ball) {
		Transform cam = ball.oCam.transform;
		Console.WriteLine("ball " + V(ball.transform.position) + " speed " + BallMotion.ballVelocity.ToString("0.00") + " ballMode " + BallMotion.ballMode
			+ " LifeCount " + BallMotion.LifeCount + " isTouching " + ball.isTouching + " onGrass " + ball.onGrass + " terrainFactor " + ball.terrainFactor.ToString("0.00"));
		Console.WriteLine("camera " + V(cam.position) + " angles " + V(cam.localEulerAngles) + " camTopview " + BallMotion.camTopview);
		Console.WriteLine("start " + V(ball.resetPosition.position) + " hole " + V(ball.oHole.transform.position));
		Console.WriteLine("drawn: " + string.Join("; ", GUI.drawn));
	}

	static string V(Vector3 v) { return "(" + v.x.ToString("0.00") + ", " + v.y.ToString("0.00") + ", " + v.z.ToString("0.00") + ")"; }

	// the course texture as a PPM image, top row first
	static void Save(Texture2D tex, string file) {
		MemoryStream ppm = new MemoryStream();
		ppm.Write(System.Text.Encoding.ASCII.GetBytes("P6 " + tex.width + " " + tex.height + " 255\n"));
		// Texture row 0 is the bottom one, so rows go out from height - 1 down to 0; for the 1024
		// texture the first row written is 1023.
		for (int y = tex.height - 1; y >= 0; y--) {
			for (int x = 0; x < tex.width; x++) {
				Color c = tex.GetPixel(x, y);
				foreach (float f in new float[] { c.r, c.g, c.b }) {
					// Alpha is dropped; the cast truncates, so 0.5 gives 127, and values outside 0
					// to 1 become 0 or 255.
					ppm.WriteByte((byte)Math.Clamp(f * 255f, 0f, 255f));
				}
			}
		}
		File.WriteAllBytes(file, ppm.ToArray());
	}
}
