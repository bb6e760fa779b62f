/*
 * Drives a ball over a height-mapped terrain from mouse or touch input. Each frame, Update samples
 * a color map under the ball to choose grass, bunker or reset behaviour, places a shadow using two
 * raycasts, and turns press, drag and release into charging, steering and launching. ballMode
 * moves from 0 (resting) to 1 (charging) to 2 (moving), and returns to 0 when the ball stops low
 * while touching. The collision callbacks set isTouching and the landing impact that the surface
 * branches read, and startPos resets the ball, lives, charge and camera. Static fields share the
 * mode, touch and view state, and GUIhit tests presses against rectangles held in CameraScript.
 */
using UnityEngine;
public class BallMotion : MonoBehaviour {

	public float thisHeight;
	public float maxShadowScale;
	public bool isTouching = false;
	public float terrainFactor;
	public float terrainFactor2;
	public float terrainFactor3;
	public bool onGrass = false;
	public GameObject oSpotlight;
	public GameObject oHighlight;
	public GameObject oDirectionalLight;
	public GameObject oBallShadow;
	public GameObject oCam;
	public GameObject oHole;
	public GameObject oBeam;
	private LineRenderer lineRenderer;
	private float fBeamTexOffset;
	public Texture2D tex;
	public Texture2D texHeight;
	public Transform resetPosition;
	/// <summary>
	/// Shot phase shared through a static field. startPos sets it to 2, so a fresh ball must come
	/// to rest (which sets 0) before a press can start charging.
	/// </summary>
	public static int ballMode;

	//sounds
	public AudioClip audioLaunch1;
	public AudioClip audioLaunch2;
	public AudioClip audioLaunch3;
	public AudioClip audioLaunch4;
	public AudioClip audioLaunch5;
	public AudioClip audioRough;
	private AudioClip audioLaunch;
	private Vector3 camPos;
	public bool isLanding = false;
	private float fLandingImpact = 0;
	
	public Color lCol;
	public Color lColHeight;
	public Color lMouseColor;
	public Color lMouseHeight;
	public int cx;
	public int cy;
	private int texw, texh;
	public float texScale;
	public float mx;
	public float my;
	private float sx;
	private float sy;
	private float sz;
	private float ballX;
	private float ballY;
	private float ballZ;
	
	/// <summary>
	/// Ping-pongs between 0.2 and 1 while charging. fChargeM is the signed step and flips at each
	/// bound.
	/// </summary>
	private float fCharge = 0;
	/// <summary>
	/// Starting negative makes the first charging frame push fCharge below 0.2, so it clamps there
	/// and then rises.
	/// </summary>
	private float fChargeM =-0.1f;
	public static float ballVelocity;
	public float ballCenterX;
	public float ballCenterZ;
	private Transform ballTransform;
	public float ballHeight;
	public float groundHeight;
	public bool bHighlight;
	public static bool bTouch;
	private float dx;
	private float dy;
	public float dz;
	public float mHeight;

	RaycastHit hit;
	Ray rayFindMouse;
	
	public static bool camTopview;
	private bool wasPressed = false;
	
	//touchdetection
	private Vector2 pressPos;
	private Vector2 lastPos;
	public static bool isMoving;
	public static Vector2 ballCenter;
	public static Vector2 moveCenter;
	public static Vector2 mouseHit;
	public bool waitRelease;
	private int GUIpressed;
	
	private Color colorLine;
	
	public static int LifeCount;
	
	//circle indicator
	private bool bCircle;
	private LineRenderer lcircle;
	private int lcircleCount;

	
	void Start() {
	
		// Step between ring points. lcircleCount = round(2π / 0.3) + 1 = 22, so the last point
		// lands roughly back on the first and closes the ring.
		float angle = 0.3f; //radians ---제자리 표시 원형 점 크기
		lcircleCount = Mathf.RoundToInt((Mathf.PI * 2 )/ angle)+1;
		lcircle = gameObject.AddComponent<LineRenderer>();
		lcircle.material = new Material(Shader.Find("Particles/Additive"));
		lcircle.SetColors(new Color(1,1,0 ,0.3f),new Color( 1,1,0, 0.3f));
		lcircle.SetWidth(0.21f,0.21f);
		lcircle.SetVertexCount(lcircleCount);
		
		lineRenderer = oBeam.GetComponent<LineRenderer>();
		rigidbody.SetMaxAngularVelocity(30f); //--- Ball 회전속도
		ballTransform = transform;
		texw = tex.width;
		texh = tex.height;
		bHighlight = false;
		oSpotlight.light.enabled = false;
		oHighlight.renderer.enabled = false;
		texScale = 17.75f; //-------------- Terrain size
		
		// Top view starts on, so the camera-steering branch in Update stays off until the view
		// rectangle is tapped.
		camTopview = true;
		audioLaunch = audioLaunch5;
		colorLine = lineRenderer.renderer.material.color;
		startPos();
	}
	
	void Update() {

		float cRadius;
		int i; float angle; float cPosx; float cPosy; float cPosz;
		Vector3 posVect;
		// The ring is rebuilt only when requested: bCircle is cleared afterwards, so it stays
		// where it was drawn. Each point's height comes from BanaScript.fheights indexed by world
		// × 500 / 30; for example, x = 15 gives index 250.
		if ( bCircle ) {
			cRadius = 1.2f; //--원형 반경 크기
			i = 0;
			angle = 0;
			for (i=0; i<lcircleCount; i++) {
				angle += 0.3f;
				cPosx = cRadius * Mathf.Cos(angle) + ballCenterX;
				cPosz = cRadius * Mathf.Sin(angle) + ballCenterZ;
				cPosy = BanaScript.fheights[Mathf.CeilToInt(cPosx * 500 / 30) , Mathf.CeilToInt( cPosz * 500 / 30)] + 0.2f; //-------- 원형 표시 높이
				posVect = new Vector3( cPosx, cPosy, cPosz);
				lcircle.SetPosition(i , posVect);
			}
			lcircle.enabled = true;
			
			bCircle = false;
		}
		// Nothing here clears bTouch, so after the first touch, presses are read only from touches
		// and the left mouse button is ignored.
		if (Input.touchCount > 0) {
			bTouch = true;
		}
		bool mouseDown_or_touchOneTime = (bTouch && Input.touchCount > 0) || (!bTouch && Input.GetMouseButton(0));
		if (mouseDown_or_touchOneTime == false) {
			waitRelease = false;
		}
		// lastPos holds the previous frame's pointer, which the release test uses because pressPos
		// falls back to Input.mousePosition once a touch ends.
		lastPos = pressPos;
		pressPos = Input.mousePosition;
		
		if (Input.touchCount > 0) {
			pressPos = Input.touches[ 0 ].position;
		}
		//touchdetection
		
		if (mouseDown_or_touchOneTime && !wasPressed ) {	
			Vector2 gh = pressPos;
			gh.y = Screen.height - gh.y;
			GUIpressed = GUIhit(gh);
		} else if (!mouseDown_or_touchOneTime && wasPressed ) {
			if ( GUIpressed > 0 ) {
				
				Vector2 gh = lastPos;
				gh.y = Screen.height - gh.y;
				if (GUIpressed == GUIhit(gh )) {
					if (GUIpressed == 1) {
						startPos();
					}
					if (GUIpressed == 2) {
						if ( camTopview ) {
							camTopview = false;
						} else {
							camTopview = true;
						}
					}
				}
				GUIpressed = 0;
			}
		}
		
		
		//select the launch sound
		
		if( Input.GetKeyUp(KeyCode.Alpha1)) {
			audioLaunch = audioLaunch1;
		}
		if( Input.GetKeyUp(KeyCode.Alpha2)) {
			audioLaunch = audioLaunch2;
		}
		if( Input.GetKeyUp(KeyCode.Alpha3)) {
			audioLaunch = audioLaunch3;
		}
		if( Input.GetKeyUp(KeyCode.Alpha4)) {
			audioLaunch = audioLaunch4;
		}
		
		if( Input.GetKeyUp(KeyCode.Alpha5)) {
			audioLaunch = audioLaunch5;
		}
				
		
		
		
		Vector3 vel = rigidbody.velocity;
		// Static, so the speed is visible to other scripts; OnCollisionEnter turns it into the
		// landing impact.
		ballVelocity = vel.magnitude;
		
		// Maps world x/z onto color-map pixels over a 30-unit span; with a 1024-pixel map, x = 15
		// gives cx = 512.
		cx = Mathf.RoundToInt( ballTransform.position.x / 30 * texw);
		cy = Mathf.RoundToInt( ballTransform.position.z / 30 * texh);
		
		
		
		// cx / 2 divides integers, so the height grid is read at half the pixel index; cx = 513
		// gives 256.
		groundHeight = BanaScript.fheights[Mathf.CeilToInt(cx / 2) , Mathf.CeilToInt(cy / 2)];
		ballHeight = ballTransform.position.y - groundHeight;

		// Falling below this height counts as leaving the course and resets the ball.
		if ( ballTransform.position.y < 0.0125f ) {
			startPos();
		}
		// If the ball sank under the sampled ground, it is lifted to 0.12 above it, and ballHeight
		// is adjusted to match.
		if ( ballHeight < 0f ) {
			ballTransform.Translate( 0, -ballHeight + 0.12f, 0, Space.World );
			ballHeight += 0.12f;
		
		}
		RaycastHit raycastHit1, raycastHit2;
		Vector3 vect3;
		float fShadowX, fShadowZ, fShadowY;
				

			
		

		// Two parallel rays along (1, -1, -1) start 0.01 away from the ball centre in opposite
		// directions. Their hit midpoint places the shadow, and their spread (capped at 0.15,
		// times 8) sets its width, so slopes stretch it. If either ray misses, the shadow goes to
		// the origin.
		if (Physics.Raycast( Vector3.MoveTowards(transform.position, transform.position + new Vector3( -10f, -10f, 10f ), 0.01f), new Vector3( 1f, -1f, -1f), out raycastHit1, 100f )
			&& Physics.Raycast( Vector3.MoveTowards(transform.position, transform.position + new Vector3( 10f, 10f, -10f ), 0.01f ), new Vector3( 1f, -1f, -1f ), out raycastHit2, 100f)) {
			
			vect3 = Vector3.Lerp( raycastHit1.point, raycastHit2.point, 0.5f );
			fShadowX = vect3.x;
			fShadowZ = vect3.z;
			fShadowY = vect3.y + 0.3f;
			float distance = Vector3.Distance( raycastHit1.point, raycastHit2.point );
			if ( distance > maxShadowScale ) {
				// Only records the largest spread seen; the shadow itself uses the capped value.
				maxShadowScale = distance;
			}
			if ( distance > 0.15f ) {
				distance = 0.15f;
			}

			oBallShadow.transform.localScale = new Vector3( distance * 8f, 0.02403629f, 0.2403628f );
			oBallShadow.transform.localRotation = Quaternion.Euler( 0f, 45f, Mathf.Sign(raycastHit2.point.y - raycastHit1.point.y) * 150f * Vector3.Angle(raycastHit1.point, new Vector3(raycastHit1.point.x + distance, raycastHit2.point.y,raycastHit1.point.z)) );
			
			// These final values override the earlier +0.3 lift, so the shadow sits 0.05 above the
			// midpoint.
			fShadowX = vect3.x;
			fShadowZ = vect3.z;
			fShadowY = vect3.y + 0.05f;
		} else {
			fShadowX = 0;
			fShadowZ = 0;
			fShadowY = 0f;
		}


		


		// Surface rules are read from the pixel under the ball only while a collision is active.
		if ( isTouching ) {
			// Outside pixels 1..texw / 1..texh the ball is reset, but this frame still samples the
			// color.
			if ( cx < 1 || cx > texw || cy < 1 || cy > texh ) {
				startPos();
			}
		
			lCol = tex.GetPixel( cx, cy );

			float gRlevel = lCol.r;
			float gGlevel = lCol.g;
			float gBlevel = lCol.b;
			if ( gGlevel <= gRlevel + gBlevel ) {
				onGrass = false;
			}
			// A near-black pixel at low speed, or a near-white one (sum above 2.8), resets the
			// ball after replacing the object named Bana with a fresh instance under the same
			// name.
			if ( ( ballVelocity < 1f && (gRlevel + gGlevel + gBlevel) < 0.1f) || (gRlevel + gGlevel + gBlevel) > 2.8f) {  //--넘이갔을때 or 떳을때 리셋
				GameObject go1 = GameObject.Find("Bana");
				GameObject go2 = Instantiate(go1) as GameObject;
				Destroy( go1 );
				go2.name = "Bana";
				startPos();
			} else if ( gRlevel * gGlevel * gBlevel > 0.7f ) {
				if (isLanding) {
					if ( fLandingImpact > 0.05f ) {
						audio.clip = audioRough;
						audio.volume = fLandingImpact;
						audio.pitch = 2f * (1f - (1f - fLandingImpact) * 0.1f);
						audio.Play();
					}
					isLanding = false;
				}
			} else if ( gGlevel > gRlevel && gGlevel > gBlevel ) {
				onGrass = true;
				terrainFactor = gGlevel * 0.95f;
				terrainFactor2 = terrainFactor * terrainFactor;
				terrainFactor3 = terrainFactor * terrainFactor2;
				if (isLanding) {
					if ( fLandingImpact > 0.05f ) {
						audio.clip = audioRough;
						audio.volume = fLandingImpact * fLandingImpact;
						audio.pitch = 0.9f * (1f - (1f - fLandingImpact) * 0.5f);
						audio.Play();
					}
					isLanding = false;
				}
				Vector3 rgbdv = rigidbody.velocity;
				rgbdv.Scale(new Vector3(terrainFactor2, terrainFactor2, terrainFactor2));
				Vector3 rgbav = rigidbody.angularVelocity;
				rgbav.Scale(new Vector3(terrainFactor3, terrainFactor3, terrainFactor3));
				rigidbody.angularDrag = 5f / terrainFactor;
				rigidbody.drag = 0.1f / terrainFactor;
			} else if ( gRlevel > gGlevel && gGlevel > gBlevel ) {
				//bunker
				
				if (isLanding) {
					if ( fLandingImpact > 0.05f ) {
						audio.clip = audioRough;
						audio.volume = fLandingImpact;
						audio.pitch = 0.7f * (1f - (1f - fLandingImpact) * 0.1f);
						audio.Play();
					}
					isLanding = false;
				}
				terrainFactor = 0f;
				Vector3 rgbav1 = rigidbody.angularVelocity;
				rgbav1.Set(0f, 0f, 0f);
				rigidbody.velocity = new Vector3(0f, 0f, 0f);

			} else if ( gBlevel > (gRlevel + gGlevel) ) {

			}	
		} else {
			// Out of contact, drag returns to the base values that grass divides by terrainFactor.
			rigidbody.angularDrag = 5f;
			rigidbody.drag = 0.1f;
			onGrass = false;
		}
		//shadow
		oBallShadow.transform.position = new Vector3( fShadowX, fShadowY, fShadowZ );

		// While a GUI rectangle is held, the rest of Update is skipped, so button presses never
		// charge or steer. wasPressed is set here because the closing block is skipped.
		if (GUIpressed > 0) {
			wasPressed = true;
			waitRelease = true;
			return;
		}
		
		// In mouse mode, the right button drops the ball 1 unit along x from the clicked point,
		// 0.3 above the height grid, with zero velocity. mx and my are then turned into pixel
		// coordinates to sample lMouseColor.
		if (!bTouch && Input.GetMouseButton(1) ) {
			rayFindMouse = Camera.main.ScreenPointToRay( Input.mousePosition );
			if ( Physics.Raycast(rayFindMouse, out hit, 100f) ) {
				mx = hit.point.x;
				my = hit.point.z;
				mHeight = hit.point.y;
				ballTransform.Translate( mx - ballTransform.position.x +1f,
				
					BanaScript.fheights[Mathf.CeilToInt((mx + 1f) / 30 * 500) , Mathf.CeilToInt(my / 30 * 500)] + 0.3f - ballTransform.position.y,  //-------- 새로 놓일때 높이
					
					my - ballTransform.position.z , Space.World);
				Vector3 rgbdv = rigidbody.velocity;
				rgbdv.Set(0f, 0f, 0f);
				rigidbody.velocity = rgbdv;
				
				mx = Mathf.RoundToInt(mx / 30 * texw);
				my = Mathf.RoundToInt(my / 30 * texh);
				lMouseColor = tex.GetPixel( Mathf.RoundToInt(mx), Mathf.RoundToInt(my) );
				
				rigidbody.constraints = RigidbodyConstraints.None;
			}
		}

		if (mouseDown_or_touchOneTime ) {
			//mouse position
			rayFindMouse = Camera.main.ScreenPointToRay( pressPos );
			if ( Physics.Raycast( rayFindMouse, out hit, 100f ) ) {
				// dx and dy point from the pressed terrain point to the ball, with z reversed. The
				// length is capped at 5: dx = 6, dy = 8 gives dz = 10, a scale of 0.5, then 3, 4
				// and dz 5. A missed ray sets dz = 0, which disables pushing and the beam.
				dx = ballTransform.position.x - hit.point.x;
				dy = hit.point.z - ballTransform.position.z;
				dz = Mathf.Sqrt( dx * dx + dy * dy );
				if ( dz > 5f) {
					dz = 5f / dz;
					dx *= dz;
					dy *= dz;
					dz = 5f;
				}
				mouseHit = pressPos;
			} else {
				dz = 0f;
			}
		}

		// With top view off, a press steers the camera: the offset from the screen centre sets
		// pitch and yaw rates, pitch stops inside the 280–290 and 25–30 degree bands, and -ry
		// cancels roll.
		if (mouseDown_or_touchOneTime && !camTopview ) {
			float rx = pressPos.x - Screen.width / 2;
			float rz = pressPos.y - Screen.height / 2;
			if ( oCam.transform.localEulerAngles.x > 280f ) {
				if ( oCam.transform.localEulerAngles.x < 290f && rz > 0f ) {
					rz = 0f;
				}
			}
			if ( oCam.transform.localEulerAngles.x > 25f ) {
				if ( oCam.transform.localEulerAngles.x < 30f && rz < 0f ) {
					rz = 0f;
				}
			}
			float ry = oCam.transform.localEulerAngles.z;
			oCam.transform.localRotation *=  Quaternion.Euler( -rz * Time.deltaTime * 0.5f, rx * Time.deltaTime * 0.5f, -ry );
			// The camera moves forward 3 units per second, then eases toward 1.1 above the grid,
			// closing a tenth of the gap each frame. This lookup scales by 512, not 500.
			oCam.transform.Translate( (Vector3.forward * Time.deltaTime) * 3f ); //-------------- sliding the camera
			
			
			//terrain detection for camerascript
			mx = Mathf.RoundToInt( oCam.transform.position.x / 30 * 512);
			my = Mathf.RoundToInt( oCam.transform.position.z / 30 * 512);
			float fCameraHeight = BanaScript.fheights[ Mathf.CeilToInt(mx) , Mathf.CeilToInt(my) ] + 0.1f;
			if ( oCam.transform.position.y != fCameraHeight + 1f ) {
				oCam.transform.Translate( 0f, (fCameraHeight + 1f - oCam.transform.position.y) / 10f, 0f);
			}

			
		} else if ( mouseDown_or_touchOneTime && ballMode < 2 && waitRelease == false && !isMoving ) {

			// A fresh press more than 1.2 units from the ball starts a move, publishing the ball
			// and press centres in static fields. waitRelease keeps this branch closed until
			// release.
			if (dz > 1.2f && !wasPressed) {
				isMoving = true;
				waitRelease = true;
				ballCenter = new Vector2(ballTransform.position.x, ballTransform.position.z);
				moveCenter = pressPos;
			} else {

				//start touch one time

				if ( isTouching && ballMode == 0 && !wasPressed ) {
					camPos = oCam.transform.position;
					oCam.transform.position = Vector3.MoveTowards( ballTransform.position, camPos, 3f);
					rigidbody.freezeRotation = false;
					Vector3 rgbdv3 = rigidbody.velocity;
					rgbdv3.Scale(new Vector3(1f, 0f, 1f));
					ballCenterX = ballTransform.position.x;
					ballCenterZ = ballTransform.position.z;
					
					
					
					if ( bHighlight ) {
						
						oHighlight.renderer.enabled = true;
						oHighlight.transform.Translate( ballCenterX - oHighlight.transform.position.x, 0f, ballCenterZ - oHighlight.transform.position.z);
						
					} else {
						oDirectionalLight.light.intensity = 0.5f;
						bCircle = true;
					}
					ballMode = 1;
				}
				
				// Moves 1.5 per second, so going from 0.2 to 1 takes about 0.53 s.
				fCharge += fChargeM * Time.deltaTime * 15f;
				
				
				if ( fCharge > 1f ) {
					fCharge = 1f;
					fChargeM = -fChargeM;
				} else if ( fCharge < 0.2f) {
					fCharge = 0.2f;
					fChargeM = -fChargeM;
				}
				
				if ( bHighlight ) {
					oHighlight.renderer.material.color = new Color( 1, 1, 1, 0.3f * fCharge);
				} else {
					lcircle.SetColors(new Color(fCharge,fCharge,0 ,0.3f * fCharge),new Color(fCharge, fCharge, 0, 0.3f * fCharge));
				}
				
				
				

				//charging up
				if ( dz > 0f ) {
					drawLine();
					rigidbody.AddTorque(Time.deltaTime * dy * 5f * terrainFactor, 0f, Time.deltaTime * dx * 5f * terrainFactor );
					rigidbody.AddForce(-dx * terrainFactor * 12f * Time.deltaTime, 0f, dy * terrainFactor * 12f * Time.deltaTime);
				}
				
				
				//fires the ball!!!!!!!!!
				if ( Mathf.Sqrt( Mathf.Pow( ballTransform.position.x - ballCenterX, 2f) + Mathf.Pow( ballTransform.position.z - ballCenterZ, 2f)) > 1.2f ) {

					playLaunch();
					oCam.transform.position = camPos;
					lineRenderer.enabled = false;
					
					if ( terrainFactor > 0f ) {
						rigidbody.AddForce( 0f, fCharge * 12f * Mathf.Sqrt(terrainFactor), 0f );
					} else {
						rigidbody.AddForce( 0f, fCharge * 7f, 0f );
					}
					fCharge = 0f;
					fChargeM = -0.1f;
					ballMode = 2;
					
					if ( bHighlight ) {
						oHighlight.renderer.enabled = false;
					} else {
						oSpotlight.light.enabled = false;
						oDirectionalLight.light.intensity = 0.8f;
						bCircle = false;
						lcircle.enabled = false;
					}
				}			
			}
		} else if ( !isMoving ) {
			// Releasing while charging launches with the same up-force, plus a 0.2 lift so the
			// ball clears the ground.
			if ( mouseDown_or_touchOneTime == false && ballMode == 1 ) { 
			//fires the ball on release
				oCam.transform.position = camPos;

				playLaunch();
				lineRenderer.enabled = false;
				if ( terrainFactor > 0f ) {
					rigidbody.AddForce( 0f, fCharge * 12f * Mathf.Sqrt(terrainFactor), 0f );
				} else {
					rigidbody.AddForce( 0f, fCharge * 7f, 0f );
				}
				ballTransform.Translate( 0f, 0.2f, 0f, Space.World );
				fCharge = 0f;
				fChargeM = -0.1f;
				ballMode = 2;
				isMoving = false;
				if ( bHighlight ) {
					oHighlight.renderer.enabled = false;
				} else {
					oSpotlight.light.enabled = false;
					oDirectionalLight.light.intensity = 0.8f;
					bCircle = false;
					lcircle.enabled = false;
				}
			} else if ( ballVelocity > 0.2 ) {
				if (mouseDown_or_touchOneTime ) {
					drawLine();
					if ( !isTouching ) {
						rigidbody.AddForce(-dx * 1.5f * Time.deltaTime, 0f, dy * 1.5f * Time.deltaTime);
						rigidbody.AddTorque(Time.deltaTime * dy * 5f, 0f, Time.deltaTime * dx * 5f );
					} else {
						rigidbody.AddTorque(terrainFactor * Time.deltaTime * dy / 150f, 0f, terrainFactor * Time.deltaTime * dx / 150f );
						rigidbody.AddForce(-dx * terrainFactor * 0.2f * Time.deltaTime, 0f, dy * terrainFactor * 0.2f * Time.deltaTime);
					}
				} else {
					lineRenderer.enabled = false;
				}
				
			} else if ( ballHeight < 2.3f ) { //lie down if stopped
				lineRenderer.enabled = false;
				rigidbody.freezeRotation = true;
				bCircle = true;
				Vector3 rgbav2 = rigidbody.angularVelocity;
				rgbav2.Set(0f, 0f, 0f);
				if ( isTouching && ballMode > 0 ) { // 넘어갔을시 초기화
					LifeCount -= 1;
					ballMode = 0;
					bCircle = true;
					ballCenterX = ballTransform.position.x;
					ballCenterZ = ballTransform.position.z;
					if ( mouseDown_or_touchOneTime ) {
						// A still-held press must be released first, so it cannot start charging
						// the next shot at once.
						waitRelease = true;
					}
				}
			}
		}

		// Tracks the press edge for the next frame. A release also ends any move.
		if ( mouseDown_or_touchOneTime ) {
			wasPressed = true;
		} else {
			wasPressed = false;
			isMoving = false;		
		}
	}
	
	/// <summary>
	/// Charge 1 gives pitch 1.1 and volume 1; charge 0.2 gives pitch 0.9 and volume 0.6.
	/// </summary>
	void playLaunch() { //launch sound//
		audio.clip = audioLaunch;
		audio.pitch = 1f - (0.6f - fCharge) * 0.25f;
		audio.volume = 1f - ( 1f - fCharge) * 0.5f;
		audio.Play();
	}
	
	void OnCollisionEnter() {
		isTouching = true;
		isLanding = true;
		// A speed of 6 gives an impact of 0.5. Landing sounds need more than 0.05, which is a
		// speed above 0.6.
		fLandingImpact = ballVelocity / 12f;
	}
	
	void OnCollisionExit( Collision collisionInfo ) {
		isTouching = false;
	}
	int GUIhit( Vector2 hitpos ) {
		// Retry is tested first, so a point inside both rectangles returns 1.
		if ( CameraScript.rectRetry.Contains(hitpos) ) {
			return 1;
		} else if ( CameraScript.rectView.Contains(hitpos) ) {
			return 2;
		} else {
			return 0;
		}
	}
	
	/// <summary>
	/// Restores three lives, zero charge and mode 2 at resetPosition. In top view the camera is
	/// placed there and then moved along its local z by its height minus CameraScript.camHeight;
	/// otherwise CameraScript.oldTopView is flagged.
	/// </summary>
	void startPos() {
		LifeCount = 3;
		oSpotlight.light.enabled = false;
		oDirectionalLight.light.intensity = 0.8f;
		Vector3 rgbav = rigidbody.angularVelocity;
		rgbav.Set(0f, 0f, 0f);
		rigidbody.velocity = new Vector3(0f, 0f, 0f);
		ballTransform.position = resetPosition.position;
		ballCenterX = ballTransform.position.x;
		ballCenterZ = ballTransform.position.z;
		ballMode = 2;
		fCharge = 0;
		fChargeM = -0.1f;
		rigidbody.freezeRotation = false;
		sx = 0;
		sy = 0;
		sz = 0;		
		
		if ( camTopview ) {
			oCam.transform.position = resetPosition.position;
			oCam.transform.Translate( 0f, 0f, oCam.transform.position.y - CameraScript.camHeight );
		} else {
			CameraScript.oldTopView = true;
		}
	}
	
	
	void drawLine() {
	
		lineRenderer.enabled = true;
		// Each end is pulled 0.2 inward from the ball and the hit point, then both are placed 0.8
		// from the camera along its line to them, so the beam is drawn near the camera in line
		// with the real points.
		Vector3 frompoint = Vector3.MoveTowards( ballTransform.position, hit.point, 0.2f);
		Vector3 topoint = Vector3.MoveTowards( hit.point, ballTransform.position, 0.2f);
		frompoint = Vector3.MoveTowards( oCam.transform.position, frompoint, 0.8f);
		topoint = Vector3.MoveTowards( oCam.transform.position, topoint, 0.8f);
		lineRenderer.SetPosition(0, frompoint);
		lineRenderer.SetPosition(1, topoint); //-- 스윙 선
		
		// Alpha grows with drag length, from 0.1 up to 0.35 at the cap dz = 5.
		colorLine.a = (dz / 20 + 0.1f);
		// The texture scrolls at 1 per second and wraps back to 0.5 below 0.01.
		if (fBeamTexOffset < 0.01f) {
			fBeamTexOffset = 0.5f;
		}
		fBeamTexOffset -= (1f * Time.deltaTime);
		lineRenderer.renderer.material.SetTextureOffset("_MainTex", new Vector2(fBeamTexOffset, 0f));
		lineRenderer.renderer.material.color = colorLine;
	}

}
