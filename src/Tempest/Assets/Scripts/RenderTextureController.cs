/*
 * Shows a 3D object inside a UI RawImage by rendering it with its own camera into a RenderTexture
 * sized to the image's rect. The load methods spawn an object and a camera from PrefabFetcher, put
 * the object on the SingleObject layer and limit the camera to that layer. Each instance shifts
 * its objects and camera along z by its ID so several previews can share a scene. Once the texture
 * exists, every camera added is pointed at it. OnDestroy removes the cameras, the texture and the
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RenderTextureController : MonoBehaviour {

	/// <summary>
	/// Shared by all instances. Each Awake takes the current count as its ID and increments it, so
	/// IDs run 0, 1, 2 in creation order.
	/// </summary>
	private static int NumberOfCameras = 0;
	private int CameraID; 
	private RawImage image;
	private Camera camera;
	private RenderTexture renderTexture;
	private List<GameObject> renderObjects = new List<GameObject>();
	private List<Camera> allCameras = new List<Camera>();

	public bool shouldRotate;

	// Use this for initialization
	void Awake () {
		image = GetComponent<RawImage>();

		// A rect with no size yet gets no texture here. CreateRenderTextureForImage can be called
		// again once layout has sized it.
		if (ImageValid(image))
		{
			CreateRenderTextureForImage();
		}

		CameraID = NumberOfCameras;
		NumberOfCameras++;
	}

	bool ImageValid(RawImage rawImage)
	{
		var imageRect = rawImage.GetComponent<RectTransform>().rect;

		return imageRect.width > 0 && imageRect.height > 0;
	}

	public void CreateRenderTextureForImage()
	{
		if (!ImageValid(image))
		{
			return;
		}
		// Only one texture is made per instance; repeat calls return early.
		if (renderTexture != null)
		{
			return;
		}

		// Width and height are truncated to whole pixels, and the texture gets a 24-bit depth
		// buffer.
		var newRenderTexture = new RenderTexture((int)image.GetComponent<RectTransform>().rect.width, (int)image.GetComponent<RectTransform>().rect.height, 24);
		SetRenderTexture(newRenderTexture);
	}

	void OnDestroy()
	{
		foreach (var otherCamera in allCameras)
		{
			if (otherCamera != null)
			{
				Destroy(otherCamera.gameObject);
			}
		}

		if (camera != null)
		{
			camera.targetTexture = null;
			image.texture = null;
			Destroy(camera.gameObject);
		}
		if (renderTexture != null)
		{
			Destroy(renderTexture);
		}

		foreach (var renderObject in renderObjects)
		{
			if (renderObject != null)
			{
				Destroy(renderObject);
			}
		}
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);

		// Requires SetCamera to have run, since camera is assigned only there.
		camera.gameObject.SetActive(active);

		foreach (var renderObject in renderObjects)
		{
			if (renderObject != null)
			{
				renderObject.SetActive(active);
			}
		}
	}

	void SetRenderTexture(RenderTexture renderTexture)
	{
		this.renderTexture = renderTexture;
		UpdateRenderTexture(renderTexture);

		image.texture = this.renderTexture;
	}

	void UpdateRenderTexture(RenderTexture rendTexture)
	{
		// Points every camera added so far at the texture and switches it on. This includes
		// cameras that SetCamera disabled while no texture existed.
		foreach (var otherCamera in allCameras)
		{
			if (otherCamera.targetTexture != rendTexture)
			{
				otherCamera.targetTexture = rendTexture;
			}

			if (!otherCamera.gameObject.activeSelf)
			{
				otherCamera.gameObject.SetActive(true);
			}
		}
	}

	public void SetCamera(Camera camera)
	{
		// allCameras keeps every camera ever passed in, so OnDestroy removes them all; camera
		// holds only the latest.
		allCameras.Add(camera);

		this.camera = camera;

		if (renderTexture != null)
		{
			UpdateRenderTexture(renderTexture);
		}
		else
		{
			// With no target texture the camera would draw to the screen, so it stays off until
			// SetRenderTexture turns it on.
			camera.gameObject.SetActive(false);
		}

		// The camera sees only the SingleObject layer, where AddRenderObject puts each object.
		this.camera.cullingMask = 1 << LayerMask.NameToLayer("SingleObject");

		// Objects were offset when added, so the camera gets the same shift to stay lined up with
		// them.
		if (this.camera != null && renderObjects.Count > 0)
		{
			AvoidOverlap(camera.gameObject);
		}
	}

	public void AddRenderObject(GameObject renderObject)
	{
		renderObject.SetLayerRecursively(LayerMask.NameToLayer("SingleObject"));
		renderObjects.Add(renderObject);

		AvoidOverlap(renderObject);
	}

	public void LoadForCoins()
	{
		var largeCoins = PrefabFetcher.instance.largeCoinsFab;
		var renderCoins = Instantiate(largeCoins);

		renderCoins.RotateWithSpeed(new Vector3(0, 60, 0));

		renderCoins.transform.position = new Vector3(0, 0, 0);

		AddRenderObject(renderCoins);

		var coinsCam = PrefabFetcher.instance.coinsCam;

		var cam = Instantiate(coinsCam);

		SetCamera(cam.GetComponent<Camera>());

		shouldRotate = true;
	}

	public void LoadForPedo(string pedoTag)
	{
		var pedoModel = PrefabFetcher.instance.PrefabForTag(pedoTag);

		var renderPedo = Instantiate(pedoModel);

		renderPedo.transform.position = new Vector3(0, 0, 0);

		AddRenderObject(renderPedo);

		var pedoCam = PrefabFetcher.instance.pedoSoloCam;

		var cam = Instantiate(pedoCam);

		SetCamera(cam.GetComponent<Camera>());
	}

	public void LoadForSoloItem(string tag)
	{
		// The solo item views only support one item at a time
		RemoveOtherSoloItems();

		var statue = PrefabFetcher.instance.StatueItemInstanceForTag(tag);
		statue.RotateWithSpeed(new Vector3(0, 60, 0));

		AddRenderObject(statue);

		var prizePackCam = PrefabFetcher.instance.prizePackCam;

		var cam = Instantiate(prizePackCam);

		SetCamera(cam.GetComponent<Camera>());
	}

	/// <summary>
	/// Destroys every current render object and starts a fresh list; cameras are left in place.
	/// </summary>
	void RemoveOtherSoloItems()
	{
		foreach (var otherObject in renderObjects)
		{
			Destroy(otherObject);
		}

		renderObjects = new List<GameObject>();
	}

	void AvoidOverlap(GameObject renderObject)
	{
		// Ensure that the overlap between cameras is very minimal,
		// but that the two cameras don't overlap

		var cameraXJitter = CameraID % 100 * 1000;

		// Shifts along z by CameraID % 100 * 1000. ID 3 moves 3000 units, and IDs 3 and 103 get
		// the same offset.
		var renderObjectPos = renderObject.transform.position;
		renderObjectPos.z += cameraXJitter;
		renderObject.transform.position = renderObjectPos;
	}
}
