/*
 * Drives the whole game through a built scene: each test gets a new instance, so the constructor
 * seeds the random source, builds the scene and lets it run 60 frames before the test body starts.
 * Tests then feed text commands for the pointer, buttons, keys, touches and frame counts through
 * Play. They check positions, ball modes, texture colours, GUI boxes and the printed sound lines.
 * The screen is 800 by 600 and its y runs up from the bottom, so a pointer at 400,300 is over the
 * resting ball.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] //the scripts keep static state

// What the game does, through the scene that example/ builds and the commands that it reads.
// The top view keeps the resting ball at the middle of the 800 by 600 screen.
public class GameTests {
	/// <summary>
	/// The BallMotion script receives every command. The camera, start and hole transforms are read
	/// from it once, so a new course must move these same transforms for the tests to see it.
	/// </summary>
	BallMotion ball;
	Transform cam, start, hole;

	public GameTests() {
		// Seeding before Build gives the same course in each test, so fixed screen points keep
		// landing on the same ground.
		UnityEngine.Random.InitState(7);
		ball = Game.Build();
		cam = ball.oCam.transform;
		start = ball.resetPosition;
		hole = ball.oHole.transform;
		// Sixty frames let the dropped ball settle, and BallComesToRest checks only this state.
		Play("frames 60");
	}

	// what the game printed
	string Play(params string[] lines) {
		StringWriter output = new StringWriter();
		TextWriter before = Console.Out;
		// Output is captured only while the commands run, so the returned string holds just the
		// sound lines those frames printed.
		Console.SetOut(output);
		foreach (string line in lines) {
			Game.Command(ball, line);
		}
		Console.SetOut(before);
		return output.ToString();
	}

	Vector3 Ball { get { return ball.transform.position; } }
	/// <summary>
	/// Casts down from 5 above p with a 10 unit reach and fails the test on a miss. A ball of
	/// radius 0.1 resting on the ground gives 0.1.
	/// </summary>
	float AboveGround(Vector3 p) {
		RaycastHit ground;
		Assert.True(Physics.Raycast(p + new Vector3(0, 5, 0), new Vector3(0, -1, 0), out ground, 10));
		return p.y - ground.point.y;
	}
	/// <summary>
	/// Distance in the x-z plane only, so the camera 8 units up can still be "over" the ball.
	/// </summary>
	float Flat(Vector3 a, Vector3 b) { return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z)); }

	// paints the course texture under the ball, where BallMotion reads it
	void Paint(Color c) {
		// Maps 30 world units onto 1024 pixels: x = 15 gives pixel 512, and the 40 by 40 block
		// runs from 492 to 531.
		int x = Mathf.RoundToInt(Ball.x / 30 * 1024), y = Mathf.RoundToInt(Ball.z / 30 * 1024);
		ball.tex.SetPixels(x - 20, y - 20, 40, 40, Enumerable.Repeat(c, 1600).ToArray());
	}

	[Fact]
	public void CourseAtStart() {
		Color[] pixels = ball.tex.GetPixels(0, 0, 1000, 1000);
		Assert.Contains(pixels, c => c.g > c.r && c.g > c.b); //grass
		Assert.Contains(pixels, c => c.r > c.g && c.g > c.b); //sand
		// Cast flattens the two-dimensional height grid so Max can scan it.
		Assert.True(BanaScript.fheights.Cast<float>().Max() > 0.5f);
		Color[] fairway = ball.tex.GetPixels(Mathf.RoundToInt(start.position.x / 30 * 1000) - 10, Mathf.RoundToInt(start.position.z / 30 * 1000) - 10, 20, 20);
		Assert.InRange(fairway.Average(c => c.g), 0.35f, 0.45f); //brighter than the rest of the grass
		Color[] goal = ball.tex.GetPixels(Mathf.RoundToInt(hole.position.x / 30 * 1000) - 5, Mathf.RoundToInt(hole.position.z / 30 * 1000) - 5, 10, 10);
		// The goal area must hold both pure white and pure black pixels.
		Assert.Contains(goal, c => c.r == 1 && c.g == 1 && c.b == 1);
		Assert.Contains(goal, c => c.r == 0 && c.g == 0 && c.b == 0);
		Assert.Equal(hole.position, GameObject.Find("Flag").transform.position);
		Assert.True(Flat(start.position, hole.position) > 5);
		Assert.True(Flat(Ball, start.position) < 0.05f);
		Assert.True(Flat(cam.position, start.position) < 0.05f);
	}

	[Fact]
	public void SpaceMakesANewCourse() {
		Vector3 oldStart = start.position, oldHole = hole.position;
		// A released key is read in the next frame, so one frame is enough.
		Play("key Space", "frames 1");
		Assert.NotEqual(oldStart, start.position);
		Assert.NotEqual(oldHole, hole.position);
		Assert.True(Flat(Ball, start.position) < 0.05f);
	}

	[Fact]
	public void WaterWaves() {
		Mesh sea = GameObject.Find("Water").GetComponent<MeshFilter>().mesh;
		Vector3[] before = sea.vertices;
		Play("frames 5");
		// Sea.vertices returns a copy, so the earlier array keeps the old heights to compare
		// against.
		Assert.NotEqual(before[0].y, sea.vertices[0].y);
	}

	[Fact]
	public void BallComesToRest() {
		// Mode 0 means resting, 1 means charging with the pointer held, and 2 means launched and
		// moving.
		Assert.Equal(0, BallMotion.ballMode);
		Assert.Equal(2, BallMotion.LifeCount);
		Assert.True(ball.isTouching);
		LineRenderer circle = ball.GetComponent<LineRenderer>();
		Assert.True(circle.enabled);
		Assert.All(circle.positions, p => Assert.Equal(1.2f, Flat(p, Ball), 2));
		Assert.Equal(0.1f, AboveGround(Ball), 2);
	}

	[Fact]
	public void ShotFiresPastTheCircleAndComesToRest() {
		Vector3 rest = Ball;
		// Pressing on the ball at the screen centre, then moving to the top right corner, starts a
		// charge.
		Play("mouse 400 300", "down 0", "frames 1", "mouse 800 600", "frames 20");
		Assert.Equal(1, BallMotion.ballMode);
		Assert.True(ball.oBeam.GetComponent<LineRenderer>().enabled);
		Assert.True(Ball.x > rest.x && Ball.z > rest.z); //toward the pointer, up and right
		Assert.True(cam.position.y < CameraScript.camHeight); //nearer while it charges
		string sound = "";
		float low = 1, high = 0;
		// Sound keeps only the last frame's output, which is the frame where the mode left 1 and
		// the launch sound played.
		for (int i = 0; i < 500 && BallMotion.ballMode == 1; i++) {
			Assert.True(Flat(Ball, rest) <= 1.21f);
			float charge = ball.GetComponent<LineRenderer>().startColor.r; //the circle marker shows the charge
			low = Math.Min(low, charge);
			high = Math.Max(high, charge);
			sound = Play("frames 1");
		}
		// The circle's red channel tracks the charge, so it must both sink below 0.3 and rise
		// above 0.9.
		Assert.True(low < 0.3f && high > 0.9f); //it swung
		Assert.Equal(2, BallMotion.ballMode);
		Assert.True(Flat(Ball, rest) > 1.2f);
		Assert.Contains("sound launch5", sound);
		Assert.Equal(CameraScript.camHeight, cam.position.y, 2);
		// One life is spent by the shot, taking LifeCount from 2 to 1.
		Play("up 0", "frames 300");
		Assert.Equal(0, BallMotion.ballMode);
		Assert.Equal(1, BallMotion.LifeCount);
		Assert.True(Flat(cam.position, Ball) < 0.01f); //the top view kept over it
	}

	[Fact]
	public void LaunchSoundIsTheChosenClipAndFiresOnRelease() {
		Vector3 rest = Ball;
		// Alpha3 picks the launch3 clip. The pointer moves only 150 pixels, so the ball stays
		// inside the circle and the release launches it.
		Play("key Alpha3", "mouse 400 300", "down 0", "frames 1", "mouse 400 450", "frames 10");
		string sound = Play("up 0", "frames 1");
		Assert.Equal(2, BallMotion.ballMode);
		Assert.True(Flat(Ball, rest) < 1.2f);
		Assert.Matches(@"sound launch3 volume 0\.[6-9]\d pitch 0\.9\d", sound);
	}

	[Fact]
	public void SteeringPushesTheMovingBallTowardThePointer() {
		// Lifted one unit and put straight into mode 2, the ball is airborne. A pointer at 400,500
		// lies toward +z in the top view.
		ball.transform.position = Ball + new Vector3(0, 1, 0);
		ball.rigidbody.velocity = new Vector3(2, 0, 0);
		BallMotion.ballMode = 2;
		Play("frames 1", "mouse 400 500", "down 0", "frames 10");
		Assert.True(ball.rigidbody.velocity.z > 0.01f);
	}

	[Fact]
	public void GroundDecidesDragStopsAndLandingSounds() {
		Paint(new Color(0, 0.4f, 0));
		Play("frames 1");
		Assert.True(ball.onGrass);
		// Green ground sets the drag to 0.1 / 0.38, about 0.263.
		Assert.Equal(0.1f / (0.4f * 0.95f), ball.rigidbody.drag, 3);

		Paint(new Color(0.7f, 0.5f, 0.4f)); //bunker
		ball.rigidbody.velocity = new Vector3(3, 0, 0);
		Play("frames 1");
		// Bunker colour stops a ball moving at 3 units a second within one frame.
		Assert.Equal(0, ball.rigidbody.velocity.magnitude, 3);
		Assert.Equal(0, ball.terrainFactor);

		//the landing sound's pitch from its volume, on grass, in a bunker and on light ground
		foreach ((Color ground, Func<float, float> pitch) in new (Color, Func<float, float>)[] {
				(new Color(0, 0.4f, 0), v => 0.9f * (1 - (1 - MathF.Sqrt(v)) * 0.5f)),
				(new Color(0.7f, 0.5f, 0.4f), v => 0.7f * (1 - (1 - v) * 0.1f)),
				(new Color(0.9f, 0.9f, 0.9f), v => 2 * (1 - (1 - v) * 0.1f)) }) {
			Paint(ground);
			ball.transform.position = Ball + new Vector3(0, 1, 0);
			// A printed line reads "sound NAME volume V pitch P", so indexes 3 and 5 are V and P.
			// On grass, V = 0.25 gives 0.9 * (1 - 0.5 * 0.5) = 0.675.
			string[] sound = Play("frames 30").Split(' ');
			Assert.Equal(pitch(float.Parse(sound[3])), float.Parse(sound[5]), 2);
		}
	}

	[Fact]
	public void WaterAndGoalMakeANewCourseAndTheDeepGoesBackToStart() {
		GameObject course = GameObject.Find("Bana");
		// The right button places the ball. Over deep water it then returns to start within 20
		// frames on the same course object.
		Play("mouse 790 300", "down 1", "frames 1", "up 1", "frames 1"); //placed over deep water
		Assert.True(Flat(Ball, start.position) > 5);
		Play("frames 20");
		Assert.Same(course, GameObject.Find("Bana"));
		Assert.True(Flat(Ball, start.position) < 0.05f);

		// Black ground is water, and after 2 frames the Bana object is a new one.
		Paint(new Color(0, 0, 0)); //slowing in water
		Vector3 oldStart = start.position;
		Play("frames 2");
		Assert.NotSame(course, GameObject.Find("Bana"));
		Assert.NotEqual(oldStart, start.position);
		Assert.True(Flat(Ball, start.position) < 0.05f);

		course = GameObject.Find("Bana");
		oldStart = start.position;
		// Scaling by 1000/1024 puts the ball on the pixel where the goal colours were found. Hole
		// x = 15 gives 14.648, and 14.648 / 30 * 1024 = 500 = 15 / 30 * 1000.
		ball.transform.position = new Vector3(hole.position.x * 1000 / 1024, hole.position.y + 0.3f, hole.position.z * 1000 / 1024); //on the goal's squares
		Play("frames 30");
		Assert.NotSame(course, GameObject.Find("Bana"));
		Assert.NotEqual(oldStart, start.position);
	}

	[Fact]
	public void RetryButtonTakesAPressAndReleaseOnIt() {
		Assert.Contains(GUI.drawn, d => d.StartsWith("Retry"));
		Assert.Contains(GUI.drawn, d => d.StartsWith("Life 2"));
		ball.transform.position = Ball + new Vector3(2, 0, 0);
		// Pointer y 570 is GUI y 30, inside the Retry box spanning 10 to 50. Releasing at x 200 is
		// outside it, so no retry happens.
		Play("mouse 60 570", "down 0", "frames 1", "mouse 200 570", "frames 1", "up 0", "frames 1"); //released beside it
		Assert.Equal(2, BallMotion.LifeCount);
		Play("mouse 60 570", "down 0", "frames 1", "up 0", "frames 1");
		Assert.Equal(3, BallMotion.LifeCount);
		Assert.True(Flat(Ball, start.position) < 0.05f);
	}

	[Fact]
	public void ViewButtonSwitchesToAFreeViewThatTheHeldPointerSteers() {
		Assert.Contains(GUI.drawn, d => d.StartsWith("View"));
		// X 170 falls inside the View box, which spans 120 to 220.
		Play("mouse 170 570", "down 0", "frames 1", "up 0", "frames 1");
		Assert.False(BallMotion.camTopview);
		Assert.True(cam.position.y - Ball.y < 2 && Flat(cam.position, Ball) > 1);
		Vector3 look = cam.localEulerAngles, from = cam.position;
		// Holding right of the centre for 50 frames turns the free view right and moves it.
		Play("mouse 700 300", "down 0", "frames 50", "up 0", "frames 1");
		Assert.True(cam.localEulerAngles.y > look.y + 10); //turned right
		Assert.True(Flat(cam.position, from) > 2); //and slid on
		// The height grid holds 512 cells per 30 units, and the camera must stay between 0.9 and
		// 1.4 above it.
		Assert.InRange(cam.position.y - BanaScript.fheights[Mathf.CeilToInt(cam.position.x / 30 * 512), Mathf.CeilToInt(cam.position.z / 30 * 512)], 0.9f, 1.4f);
		Play("mouse 170 570", "down 0", "frames 1", "up 0", "frames 1");
		Assert.True(BallMotion.camTopview);
		Assert.True(Flat(cam.position, Ball) < 0.01f);
		Assert.Equal(CameraScript.camHeight, cam.position.y, 2);
		Assert.Equal(90, cam.localEulerAngles.x, 0);
	}

	[Fact]
	public void PressAwayFromTheBallDragsTheView() {
		// A press 200 pixels right of the ball drags the view instead of charging a shot.
		Play("mouse 600 300", "down 0", "frames 1", "mouse 500 250", "frames 1");
		Assert.True(BallMotion.isMoving);
		Assert.Equal(0, BallMotion.ballMode); //the ball is left alone
		Assert.True(cam.position.x > Ball.x + 1 && cam.position.z > Ball.z + 0.5f); //the course follows the pointer
		Play("up 0", "frames 1");
		Assert.True(Flat(cam.position, Ball) < 0.01f);
	}

	[Fact]
	public void RightButtonPlacesTheBallOnTheGround() {
		RaycastHit hit;
		// The hit is taken before the ball moves, so the ray does not meet the ball's own ground
		// position.
		Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(500, 350, 0)), out hit, 100));
		ball.rigidbody.velocity = new Vector3(3, 0, 0); //a rolling ball stops where it is placed
		Play("mouse 500 350", "down 1", "frames 1", "up 1", "frames 60");
		Assert.Equal(hit.point.x + 1, Ball.x, 1); //a unit to the right of the pointer, as BallMotion places it
		Assert.Equal(hit.point.z, Ball.z, 1);
		Assert.Equal(0.1f, AboveGround(Ball), 2);
	}

	[Fact]
	public void ShadowLiesOnTheGroundBesideTheBall() {
		Vector3 shadow = ball.oBallShadow.transform.position;
		// The shadow must be offset between 0.01 and 0.3 sideways and lie within 0.1 of the
		// ground.
		Assert.InRange(Flat(shadow, Ball), 0.01f, 0.3f);
		Assert.InRange(AboveGround(shadow), 0, 0.1f);
	}

	[Fact]
	public void OneFingerShootsAsTheMouseDoes() {
		Vector3 rest = Ball;
		// A single touch stands in for the left button, and "untouch" releases it.
		Play("touch 400 300", "frames 1", "touch 400 500", "frames 20");
		Assert.Equal(1, BallMotion.ballMode);
		Assert.True(Ball.z > rest.z);
		Assert.Contains("sound launch5", Play("untouch", "frames 1"));
		Assert.Equal(2, BallMotion.ballMode);
	}
}
