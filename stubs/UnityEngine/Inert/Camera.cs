// Stand-in for the Unity engine's Camera. Nothing is rendered, but the projection is real: a perspective or
// orthographic model over the screen (or the target texture), with the camera looking down its forward axis.
// Camera.main is the first enabled camera on an active object.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float m_Aspect = -1;
		private bool m_CustomProjection;
		private Matrix4x4 m_Projection;

		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public DepthTextureMode depthTextureMode { get; set; }
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy)
						return camera;
				}
				return null;
			}
		}

		public int pixelWidth
		{
			get { return (int)((targetTexture != null ? targetTexture.width : Screen.width) * rect.width); }
		}

		public int pixelHeight
		{
			get { return (int)((targetTexture != null ? targetTexture.height : Screen.height) * rect.height); }
		}

		// Width over height of the pixels drawn to, unless set.
		public float aspect
		{
			get
			{
				if (m_Aspect > 0)
					return m_Aspect;
				return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1;
			}
			set { m_Aspect = value; }
		}

		// A projection set here is kept until ResetProjectionMatrix; otherwise it follows the fields above.
		public Matrix4x4 projectionMatrix
		{
			get { return m_CustomProjection ? m_Projection : BuildProjection(); }
			set
			{
				m_Projection = value;
				m_CustomProjection = true;
			}
		}

		public void ResetProjectionMatrix()
		{
			m_CustomProjection = false;
		}

		// World to view space: the camera's position and rotation undone, then z flipped so that the view
		// looks down -z.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 flipZ = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, -1));
				return flipZ * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		// Viewport x and y run 0..1 across the camera's rect; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector4 view = worldToCameraMatrix * new Vector4(position.x, position.y, position.z, 1);
			Vector4 clip = projectionMatrix * view;
			float w = clip.w != 0 ? clip.w : 1;
			return new Vector3(clip.x / w * 0.5f + 0.5f, clip.y / w * 0.5f + 0.5f, -view.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(PixelX() + viewport.x * pixelWidth, PixelY() + viewport.y * pixelHeight, viewport.z);
		}

		// The point at distance z in front of the camera on the line through the viewport point: found
		// between that line's points on the near and far planes, so it holds for either projection.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Matrix4x4 inverse = projectionMatrix.inverse;
			Vector4 near = Unproject(inverse, position.x * 2 - 1, position.y * 2 - 1, -1);
			Vector4 far = Unproject(inverse, position.x * 2 - 1, position.y * 2 - 1, 1);
			float span = far.z - near.z;
			float t = span != 0 ? (-position.z - near.z) / span : 0;
			Vector4 view = new Vector4(near.x + (far.x - near.x) * t, near.y + (far.y - near.y) * t, -position.z, 1);
			Vector4 world = cameraToWorldMatrix * view;
			return new Vector3(world.x, world.y, world.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewport(position, position.z));
		}

		// From the near plane through the screen point; the screen point's z is not used.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(ScreenToViewport(position, nearClipPlane));
			Vector3 end = ViewportToWorldPoint(ScreenToViewport(position, farClipPlane));
			return new Ray(origin, Vector3.Normalize(end - origin));
		}

		private Vector3 ScreenToViewport(Vector3 position, float z)
		{
			float width = pixelWidth > 0 ? pixelWidth : 1;
			float height = pixelHeight > 0 ? pixelHeight : 1;
			return new Vector3((position.x - PixelX()) / width, (position.y - PixelY()) / height, z);
		}

		private float PixelX()
		{
			return (targetTexture != null ? targetTexture.width : Screen.width) * rect.x;
		}

		private float PixelY()
		{
			return (targetTexture != null ? targetTexture.height : Screen.height) * rect.y;
		}

		// Right-handed view space looking down -z, clip z from -1 (near) to 1 (far).
		private Matrix4x4 BuildProjection()
		{
			if (!orthographic)
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			float halfWidth = orthographicSize * aspect;
			return Matrix4x4.Ortho(-halfWidth, halfWidth, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
		}

		private static Vector4 Unproject(Matrix4x4 inverseProjection, float x, float y, float z)
		{
			Vector4 v = inverseProjection * new Vector4(x, y, z, 1);
			float w = v.w != 0 ? v.w : 1;
			return new Vector4(v.x / w, v.y / w, v.z / w, 1);
		}
	}
}
