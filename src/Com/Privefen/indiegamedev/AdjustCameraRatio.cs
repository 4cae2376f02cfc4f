/*
 * Letterboxes or pillarboxes the attached camera once at Start, so its centred viewport keeps the
 * aspect ratio set in sizeScreenTarget.
 */
using UnityEngine;

namespace Com.Privefen.indiegamedev {
	public class AdjustCameraRatio : MonoBehaviour {

		private Camera camera;

		[SerializeField]
		private TargetScreenSize sizeScreenTarget;

		private AdjustCameraRatio ()
		{
		}

		private void Awake ()
		{
			camera = GetComponent<Camera> ();
		}

		private void Start ()
		{

			AdjustRatio ();
		}

		private void AdjustRatio ()
		{

			float targetRatio = sizeScreenTarget.width / sizeScreenTarget.height;
			float currentScreenRatio = ((float)Screen.width / (float)Screen.height);
			float heightRatio = currentScreenRatio / targetRatio;

			// A screen narrower than the target keeps full width and shrinks the height: a 16:9
			// target on a 4:3 screen gives height 0.75 at y 0.125. A wider screen shrinks the
			// width instead: 2:1 gives width of about 0.889 at x of about 0.056.
			if (heightRatio < 1.0f) {
				Rect rectCamera = camera.rect;

				rectCamera.width = 1.0f;
				rectCamera.height = heightRatio;

				rectCamera.x = 0;
				rectCamera.y = (1.0f - heightRatio) / 2.0f;

				camera.rect = rectCamera;
			} else {
				float screenWidth = (1.0f / heightRatio);
				Rect rectCamera = camera.rect;

				rectCamera.width = screenWidth;
				rectCamera.height = 1;

				rectCamera.x = (1.0f - screenWidth) / 2.0f;
				rectCamera.y = 0;

				camera.rect = rectCamera;
			}
		}
	}
}
