/*
 * Shares a UI image on Android. SetShareDesign takes an Image and starts a coroutine that copies
 * the sprite's pixels into a new texture. The coroutine then writes that texture as a PNG in the
 * data path and calls the activity's ShareToAll with the file path and the store link. Each run
 * first destroys the previous texture, so only one is kept at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class ShareManager : MonoBehaviour
{
    Texture2D textureShare;
    public Image uiImgShare;
    Sprite sprite;
    public bool grab = false;

    void Awake()
    {
    }

    public void SetShareDesign(Image img)
    {
        if (img != null)
        {
            uiImgShare = img;

            // The coroutine is started by name, so the method must keep the name ShareDesign.
            StartCoroutine("ShareDesign");
        }
        else
        {
            Debug.LogError("SetShareDesign get null for Image UI");
        }
    }

    IEnumerator ShareDesign()
    {
        DestroyImmediate(textureShare);
        yield return new WaitForEndOfFrame();

        // An Image named Pic is copied unchanged; any other image is turned a quarter turn, so
        // width and height swap. The sprite's texture must be readable for GetPixels to work.
        if (uiImgShare.name == "Pic")
        {
            textureShare = new Texture2D((int)uiImgShare.sprite.rect.width,
                                        (int)uiImgShare.sprite.rect.height,
                                        TextureFormat.RGB24,
                                        false);

            textureShare.SetPixels(uiImgShare.sprite.texture.GetPixels(
                                                                (int)uiImgShare.sprite.rect.x,
                                                                (int)uiImgShare.sprite.rect.y,
                                                                (int)uiImgShare.sprite.rect.width,
                                                                (int)uiImgShare.sprite.rect.height));
        }
        else
        {
            textureShare = new Texture2D((int)uiImgShare.sprite.rect.height,
                                        (int)uiImgShare.sprite.rect.width,
                                        TextureFormat.RGB24, false);

            var pix = uiImgShare.sprite.texture.GetPixels(
                                    (int)uiImgShare.sprite.rect.x,
                                    (int)uiImgShare.sprite.rect.y,
                                    (int)uiImgShare.sprite.rect.width,
                                    (int)uiImgShare.sprite.rect.height);

            int wig = (int)uiImgShare.sprite.rect.width;
            int hig = (int)uiImgShare.sprite.rect.height;

            Color[] newPixels = new Color[wig * hig];

            for (int y = 0; y < hig; y++)
            {
                for (int x = 0; x < wig; x++)
                {
                    // Source pixel (x, y) goes to row x, column hig - 1 - y of the new texture.
                    // Example: with wig 4 and hig 2, source pixel (0, 0) goes to index 1, the
                    // right end of the bottom row.
                    newPixels[x * hig + (hig - 1 - y)] = pix[y * wig + x];
                }
            }

            textureShare.SetPixels(newPixels);
        }

        textureShare.Apply(false, false);

        yield return new WaitForEndOfFrame();

        yield return null;

        byte[] bytes = textureShare.EncodeToPNG();

        // The file name never changes, so each share overwrites the previous file.
        File.WriteAllBytes(GlobalVariables.GetDataPath() + "/ShareScreenShoot.png", bytes);

        if (textureShare == null)
        {
            Debug.LogError("Textura screen shoot shared je prazna - null");
        }

        yield return null;

        ShareTo();
    }



    public void ShareTo()
    {
        string methodName = "ShareToAll";

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Passes the file path and the Google Play rate link as two string arguments.
                // Exceptions here are not caught and propagate into the coroutine.
                jo.Call(methodName, GlobalVariables.GetDataPath() + "/ShareScreenShoot.png",
                    Aplikacija.Instance.rateUrlGooglePlay);
            }
        }
    }
}
