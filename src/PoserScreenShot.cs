/*
 * Captures a square crop from the middle of the rendered screen and shrinks it to 200 by 200 for a
 * preview texture. Its PNG bytes are kept so Save can write them to ObscuredPrefs and Load can
 * read them back into a second texture. Each public method starts a coroutine that first waits for
 * the end of the frame, so the finished frame can be read.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class PoserScreenShot : MonoBehaviour {
    public UITexture texture;
    public UITexture loadTexture;
    private byte[] screenshotArray;

    private int texW = 200;
    private int texH = 200;

    void Start()
    {
    
    }

	void Update () {
	
	}

    public void Screenshot()
    {
        StartCoroutine(Snapshot());
    }

    public void Save()
    {
        StartCoroutine(SavePref());
        
    }

    public void Load()
    {
        StartCoroutine(LoadPref());
    }

    /// <summary>
    /// The crop side is the shorter screen side, centered: on a 1080 by 1920 screen it is 1080,
    /// with x 0 and y 420. The preview's old texture is destroyed before it is replaced, and the
    /// full-size crop is destroyed once it has been scaled.
    /// </summary>
    IEnumerator Snapshot()
    {
        yield return new WaitForEndOfFrame();
		UICamera.mainCamera.enabled = false;
		int width = Screen.width;
        int height = Screen.height;

		int rw, rh;
		if (width > height) {
			rw = rh = height;
		}
		else {
			rw = rh = width;
		}

		int x = width / 2 - rw / 2;
		int y = height / 2 - rh / 2;


        Texture2D tex = new Texture2D(rw, rh, TextureFormat.RGB24, false);

		tex.ReadPixels(new Rect(x, y, rw, rh), 0, 0);
        tex.Apply();

		Texture2D resize = ScaleTexture(tex, texW, texH);
		Object.Destroy(texture.mainTexture);
		texture.mainTexture = resize;
		texture.MakePixelPerfect();

		UICamera.mainCamera.enabled = true;

		Object.Destroy(tex);
		// Holds the PNG of the 200 by 200 image, not the full crop; SavePref writes nothing until
		// a snapshot exists.
		screenshotArray = resize.EncodeToPNG();

      
    }

    IEnumerator SavePref ()
    {
        yield  return new WaitForEndOfFrame();

        if (screenshotArray != null)
        {
            ObscuredPrefs.SetByteArray("tempslot", screenshotArray);
        }
            
    }

    IEnumerator LoadPref()
    {
        yield return new WaitForEndOfFrame();

        // Test
        byte[] loadArray = ObscuredPrefs.GetByteArray("tempslot");
        if (screenshotArray == loadArray)
        {
        	Debug.Log("Ekkor");
        }

        // LoadImage resizes the texture to the PNG's own size, so the 200 by 200 given here is
        // only a starting size.
        if (loadArray != null)
        {
            Texture2D tex = new Texture2D(texW, texH, TextureFormat.RGB24, false);
            tex.LoadImage(loadArray);
            tex.Apply();
            Object.Destroy(loadTexture.mainTexture);
            loadTexture.mainTexture = tex;
          
            loadTexture.MakePixelPerfect();
        }

    }


    /// <summary>
    /// Fills the result row by row: index px maps to column px % targetWidth and row px /
    /// targetWidth, sampled bilinearly at that fraction of the source. With a width of 200, px 450
    /// is column 50, row 2, sampling u 0.25 and v 0.01.
    /// </summary>
    Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    { 
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);

        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / targetWidth);
        float incY = (1.0f / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(
                incX * ((float)px % targetWidth),
                incY * Mathf.Floor(px / targetWidth));
        }

        result.SetPixels(rpixels, 0);

        result.Apply();
        return result;

    }

    public void TwitterShare()
    {
        StartCoroutine(PostTwitterScreenshot());
    }

    IEnumerator PostTwitterScreenshot()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        string status = "Its My Pose\n#easyPoser\ngoo.gl/shortlink";
        
        Object.Destroy(tex);

    }



    public void NativeShare()
    {
        StartCoroutine(PostScreenshot());
    }



    IEnumerator PostScreenshot()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();


        Object.Destroy(tex);

    }

}
