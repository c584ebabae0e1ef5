using UnityEngine;
#if (UNITY_EDITOR)
using UnityEditor;
#endif
using System.IO;

public class ScreenShotManager : MonoBehaviour {

    public UnityEngine.Camera screenShotCamera;

    public int resWidth = 256;
    public int resHeight = 256;

    Texture2D screenShot;


    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () 
    {

    }

    public void TakeScreenShot()
    {
        string dataPath = Application.dataPath;
        string pathToFile = dataPath + "/" + "Textures" + "/" + "CarIcons" + "/" + "screenshot.png";

        // make sure old screen shot is gone otherwise the while loop at the end could get confused
        File.Delete(pathToFile);

        RenderTexture renTex = new RenderTexture(resWidth, resHeight, 24);
        screenShotCamera.targetTexture = renTex;

        // The previous screen shot's texture goes before a new one is made.
        Destroy(screenShot);
        screenShot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);

        screenShotCamera.Render();

        RenderTexture.active = renTex;

        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);


        RenderTexture.active = null;
        screenShotCamera.targetTexture = null;
        Destroy(renTex);

        byte[] bytes = screenShot.EncodeToPNG();
        File.WriteAllBytes(pathToFile, bytes);

        while (!File.Exists(pathToFile))
        {
            Debug.Log("Waiting for screenshot ....");
        }

        Debug.Log("Screenshot has been done, saving to disk  :) ");

#if (UNITY_EDITOR)

        // Its in our assets folder so import it into unity
        AssetDatabase.ImportAsset("Assets/Textures/CarIcons/screenshot.png", ImportAssetOptions.ForceUpdate);
#endif
    }
}
