/*
 * Places the main perspective camera so that it looks down at a 2D game position, and sizes it and
 * the overlay camera for the screen aspect ratio. Init must run before UpdateCamera, since it
 * computes default_fov and caches the components and the starting pose.
 */
using UnityEngine;

public class UnityCamera : MonoBehaviour {
	public const float 	DEFAULT_RATIO = 1.7777778f;
	public Camera 		the_camera;
	public Vector3 		cam_position;
	public Vector3		cam_focus;
	public Quaternion 	cam_rotation;
	
	public float default_fov;

	public BloomFlares bloom_script;
	
	private const float CAM_CENTER_X = 0;
	private const float CAM_CENTER_Y = 0;
	private const float CAM_CENTER_Z = -600;
	private const float CAM_SMOOTHING_IN = 0.1f;
	private const float CAM_SMOOTHING_OUT = 0.9f;
	
	public Camera overlay_camera;
	
	public float camera_menu_game;
	public float camera_dist_mod = 1.0f;

	public void Init(float ratio) {
		the_camera = GetComponent<Camera>();
		// FOV grows with the fourth root of 16:9 over the actual ratio: at 16:9 it is 60, and at
		// 4:3 it is about 64.5.
		default_fov = 60 * Mathf.Sqrt(Mathf.Sqrt (DEFAULT_RATIO / ratio));
		camera.fov = default_fov;
		overlay_camera = GameObject.Find("Overlay Camera").GetComponent<Camera>();
		// 370 at 16:9; at 4:3 this becomes 370 / 0.75 ≈ 493.
		overlay_camera.orthographicSize = (int)(370 / (ratio / DEFAULT_RATIO));
		cam_position = the_camera.transform.position;
		cam_rotation = the_camera.transform.rotation;
		bloom_script = overlay_camera.GetComponent<BloomFlares>();
		bloom_script.enabled = UnityLoadingScreen.bloom;
	}
	
	public void UpdateCamera(Vector2 position, float zoom) {
		cam_position.x = cam_focus.x = position.x;
		cam_position.y = cam_focus.y = -position.y;
		cam_focus.z = 0;
		// Zoom 1 puts the camera at z = -600, and zoom 2 halves that to -300.
		cam_position.z = CAM_CENTER_Z * (1 / zoom);
		Vector3 view_dir = cam_focus - cam_position;
		// The focus shares the camera's x and y, so the view always points straight along +z.
		cam_rotation = Quaternion.LookRotation(view_dir);
		camera.transform.position = cam_position;
		camera.transform.rotation = cam_rotation;
		camera.fov = default_fov;
		
	}
}
