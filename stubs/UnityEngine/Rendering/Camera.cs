// Stand-in of UnityEngine.Camera: an orthographic view centred on the camera's transform, whose height is twice
// orthographicSize world units and whose width follows the aspect; it converts points between world and screen pixels.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);

		public RenderTexture targetTexture;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

		// The pixels the camera draws into: its target texture, or else the screen.
		private float PixelWidth => targetTexture != null ? targetTexture.width : Screen.width;

		private float PixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

		public float aspect => PixelWidth / PixelHeight;

		// Screen pixels (0,0 bottom left) with z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * aspect;
			return new Vector3((local.x / halfWidth + 1f) * 0.5f * PixelWidth, (local.y / halfHeight + 1f) * 0.5f * PixelHeight, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * aspect;
			Vector3 local = new Vector3((position.x / PixelWidth * 2f - 1f) * halfWidth, (position.y / PixelHeight * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}
