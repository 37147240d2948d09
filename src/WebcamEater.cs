using UnityEngine;

/// <summary>
/// Feeds the first webcam onto this renderer's material.
/// </summary>
public class WebcamEater : SingletonComponent<WebcamEater>
{
    public bool hasWebCam = false;
    WebCamTexture webcamTexture;

	// Use this for initialization
	void Start ()
    {
        WebCamDevice[] devices = WebCamTexture.devices;

        if (devices.Length > 0)
        {
            webcamTexture = new WebCamTexture(devices[0].name);
            GetComponent<Renderer>().material.mainTexture = webcamTexture;
            webcamTexture.Play();
            hasWebCam = true;
        }
        else
        {
            // With no webcam the object hides itself, and hasWebCam stays false.
            gameObject.SetActive(false);
        }
    }

    // Releases the camera when the object is destroyed or the scene unloaded.
    void OnDestroy ()
    {
        if (webcamTexture != null)
            webcamTexture.Stop();
    }
}
