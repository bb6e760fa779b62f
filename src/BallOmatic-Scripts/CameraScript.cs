using UnityEngine;

public class CameraScript : MonoBehaviour {
	public static Rect rectRetry = new Rect(10, 10, 100, 40);
	public static Rect rectView = new Rect(120, 10, 100, 40);
	public static float camHeight = 8f; //height of the top view
	public static bool oldTopView = true; //the view the camera was last set for
	public GameObject oBall;

	void Update() {
		Vector3 ball = oBall.transform.position;
		if (BallMotion.camTopview != oldTopView) {
			oldTopView = BallMotion.camTopview;
			if (oldTopView) { //straight down over the ball
				transform.rotation = Quaternion.Euler(90f, 0f, 0f);
				transform.position = new Vector3(ball.x, camHeight, ball.z);
			} else { //low behind the ball
				transform.rotation = Quaternion.Euler(15f, 0f, 0f);
				transform.position = new Vector3(ball.x, ball.y + 1f, ball.z - 3f);
			}
		}
		if (!BallMotion.camTopview) {
			return;
		}
		if (BallMotion.isMoving) { //drag the view: the course follows the pointer
			float pixel = (transform.position.y - ball.y) * 1.155f / Screen.height; //world units a pixel, 60 degree view
			Vector2 drag = (BallMotion.mouseHit - BallMotion.moveCenter) * pixel;
			transform.position = new Vector3(BallMotion.ballCenter.x - drag.x, transform.position.y, BallMotion.ballCenter.y - drag.y);
		} else { //keep over the ball at our own height
			transform.position = new Vector3(ball.x, transform.position.y, ball.z);
		}
	}

	//BallMotion.GUIhit takes the presses, these only draw
	void OnGUI() {
		GUI.Box(rectRetry, "Retry");
		GUI.Box(rectView, "View");
		GUI.Box(new Rect(230, 10, 100, 40), "Life " + BallMotion.LifeCount);
	}
}
