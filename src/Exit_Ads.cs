/*
 * Registers the device with a server once, then fetches exit-ad campaigns, downloads their banner
 * images into the persistent Sprite_Saver singleton, and reports clicks on the shown banner. Start
 * reuses a game id stored in PlayerPrefs, or posts device details to get one. Either way
 * ContinueSendingData then posts that id to the campaign URL, unless Sprite_Saver already holds a
 * first sprite. The campaign reply fills parallel arrays of image URLs, links and creative ids,
 * and one coroutine per image writes its sprite into the matching Sprite_Saver slot when it
 * arrives. ClickExitAd later reads Sprite_Saver.currentIndex to pick the creative id to post.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Exit_Ads : MonoBehaviour
{

    [Header("Insert PHP URL For User Data!")]
    public string phpURLUserData;
    [Header("Insert URL For Get Campaign")]
    public string UrlGetCampaign;

    [Header("API for click counter")]
    public string clickCounterURL;
    public string gameid;

    public string imageurl1, imageurl2, imageurl3;

    public string imageLinkUrl1, imageLinkUrl2, imageLinkUrl3;

    public string[] imageURLs, imageLinkURLs;
    // Static so a click in a later scene, where the campaign fetch is skipped, still finds the ids.
    public static string[] creativeID;

    /// <summary>
    /// Number of campaigns in the last reply; it sizes every per-campaign array in this class and
    /// in Sprite_Saver.
    /// </summary>
    int adCount;
    

    [Header("API Key")]

    public string ApiKey = "YOUR_API_KEY";

    /// <summary>
    /// PlayerPrefs key under which the game id from the registration reply persists across
    /// launches.
    /// </summary>
    public string gameIDPP = "gameID_pref";

    public void Start()
    {

        // GetString gives an empty string for a key that was never set, so a first launch takes
        // the registration branch below.
        gameid = PlayerPrefs.GetString(gameIDPP);

        if (gameid != string.Empty)
        {
            ContinueSendingData();
            Debug.Log("naaaaaar");

        }
        else
        {


            Debug.Log("Trying to push user data to server");

            WWWForm form = new WWWForm();

            string userType = "1";
            string deviceId = SystemInfo.deviceUniqueIdentifier;
            string deviceName = SystemInfo.deviceModel;
            string ramSize = SystemInfo.systemMemorySize.ToString();
            string osVersion = SystemInfo.operatingSystem;

            form.AddField("apiKey", ApiKey);
            form.AddField("deviceId", deviceId);
            form.AddField("deviceName", deviceName);
            form.AddField("ramSize", ramSize);
            form.AddField("osVersion", osVersion);
            form.AddField("userType", userType);

            // The request starts when it is constructed; WaitForRequest yields until it completes.
            WWW www = new WWW(phpURLUserData, form);
            StartCoroutine(WaitForRequest(www));
        }
    }
    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("No Errors Here ! " + www.text);

            JSONNode N = JSON.Parse(www.text);
            gameid = N["gameId"];

            Debug.Log("gameid" + gameid);
            PlayerPrefs.SetString(gameIDPP, gameid);

        }
        else
        {
            Debug.Log("Some Errors Here !" + www.error);
        }
        // Runs on success or failure, so the campaign fetch is tried even when registration
        // failed, using whatever gameid holds at that point.
        ContinueSendingData();
    }
    void ContinueSendingData()
    {
        WWWForm form = new WWWForm();
        string requestFrom = "android";
        var stringgameId = gameid.ToString();

        form.AddField("gameId", stringgameId);
        form.AddField("requestFrom", requestFrom);

        // Campaigns are fetched only while the first fixed sprite is unset. Because Sprite_Saver
        // survives scene loads, a later Exit_Ads finds it set and reuses the sprites already
        // downloaded. Sprite_Saver._Instance must already exist here.
        if (Sprite_Saver._Instance.s1 == null)
        {
            Debug.Log("Downloaded Exit Ads");
            WWW www = new WWW(UrlGetCampaign, form);
            StartCoroutine(WaitForCampaigns(www));
        }
    }
    IEnumerator WaitForCampaigns(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("No Errors Here---- ! " + www.text);

            JSONNode N = JSON.Parse(www.text);
            // The response is read as an array of campaign arrays: index 5 is the image URL, 3 the
            // click link and 4 the creative id. A fixed slot with no campaign stays null.
            imageurl1 = N[0]?[5]?.ToString();
            imageurl2 = N[1]?[5]?.ToString();
            imageurl3 = N[2]?[5]?.ToString();
            imageLinkUrl1 = N[0]?[3]?.ToString();
            imageLinkUrl2 = N[1]?[3]?.ToString();
            imageLinkUrl3 = N[2]?[3]?.ToString();


            // Count of top-level entries: a reply with three campaigns gives adCount 3 and arrays
            // of length 3, replacing any earlier arrays.
            adCount = N.Count;

            imageURLs = new string[adCount];
            imageLinkURLs = new string[adCount];
            creativeID = new string[adCount];
            // Sprite_Saver gets fresh arrays of the same length, so one index into s, sLinks and
            // creativeID names the same campaign.
            Sprite_Saver._Instance.spriteCount = adCount;
            Sprite_Saver._Instance.sLinks = new string[adCount];
            Sprite_Saver._Instance.s = new Sprite[adCount];
            for (int i = 0; i < adCount; i++)
            {
                imageURLs[i] = N[i][5].ToString();
                imageLinkURLs[i] = N[i][3].ToString();
                creativeID[i] = N[i][4].ToString();
                if (imageLinkURLs[i] != null)
                {
                    // Drops the first and last characters, the quotes that ToString leaves around
                    // a JSON string value. For example, "abc" with its quotes becomes abc.
                    imageLinkURLs[i] = imageLinkURLs[i].Substring(1, imageLinkURLs[i].Length - 2);
                    Sprite_Saver._Instance.sLinks[i] = imageLinkURLs[i];
                    print("ImageLinkURL" + i + "::" + imageLinkURLs[i]);
                }

                if (imageURLs[i] != null)
                {
                    // Same quote stripping in two steps: the 5-character "abc" first loses its
                    // opening quote to give abc" and then its last character to give abc.
                    imageURLs[i] = imageURLs[i].Substring(1, imageURLs[i].Length - 1);
                    imageURLs[i] = imageURLs[i].Substring(0, imageURLs[i].Length - 1);
                    Debug.Log(imageURLs[i]);
                    // Downloads run at the same time and finish in any order; each one writes only
                    // its own index.
                    StartCoroutine(downloadImg(imageURLs[i], i));
                }

                if (creativeID[i] != null)
                {
                    // Creative ids lose their quotes the same way before ClickExitAd posts them.
                    creativeID[i] = creativeID[i].Substring(1, creativeID[i].Length - 1);
                    creativeID[i] = creativeID[i].Substring(0, creativeID[i].Length - 1);
                    Debug.Log("Creative ID:" + i + "==" + creativeID[i]);
                }
            }
            // The three fixed slots are handled apart from the arrays and feed s1Link to s3Link
            // and s1 to s3 in Sprite_Saver.
            if (imageLinkUrl1 != null)
            {

                imageLinkUrl1 = imageLinkUrl1.Substring(1, imageLinkUrl1.Length - 1);
                imageLinkUrl1 = imageLinkUrl1.Substring(0, imageLinkUrl1.Length - 1);
                Sprite_Saver._Instance.s1Link = imageLinkUrl1;
                print("imageLinkUrl1" + imageLinkUrl1);
            }
            if (imageLinkUrl2 != null)
            {

                imageLinkUrl2 = imageLinkUrl2.Substring(1, imageLinkUrl2.Length - 1);
                imageLinkUrl2 = imageLinkUrl2.Substring(0, imageLinkUrl2.Length - 1);
                Sprite_Saver._Instance.s2Link = imageLinkUrl2;
                print("imageLinkUrl2" + imageLinkUrl2);
            }
            if (imageLinkUrl3 != null)
            {

                imageLinkUrl3 = imageLinkUrl3.Substring(1, imageLinkUrl3.Length - 1);
                imageLinkUrl3 = imageLinkUrl3.Substring(0, imageLinkUrl3.Length - 1);
                Sprite_Saver._Instance.s3Link = imageLinkUrl3;
                print("imageLinkUrl3" + imageLinkUrl3);
            }
            if (imageurl1 != null)
            {

                imageurl1 = imageurl1.Substring(1, imageurl1.Length - 1);
                imageurl1 = imageurl1.Substring(0, imageurl1.Length - 1);
                Debug.Log(imageurl1);
                StartCoroutine(downloadImg1(imageurl1));
            }

            if (imageurl2 != null)
            {

                imageurl2 = imageurl2.Substring(1, imageurl2.Length - 1);
                imageurl2 = imageurl2.Substring(0, imageurl2.Length - 1);
                Debug.Log(imageurl2);
                StartCoroutine(downloadImg2(imageurl2));
            }
            if (imageurl3 != null)
            {

                imageurl3 = imageurl3.Substring(1, imageurl3.Length - 1);
                imageurl3 = imageurl3.Substring(0, imageurl3.Length - 1);
                Debug.Log(imageurl3);
                StartCoroutine(downloadImg3(imageurl2));
            }
        }
        else
        {
            // On a failed campaign request nothing in Sprite_Saver is touched, so s1 stays null
            // and the next Exit_Ads to start fetches again.
            Debug.Log("Some Errors Here !" + www.error);
        }
    }
    IEnumerator downloadImg1(string url)
    {
        // The 1x1 texture is a placeholder; LoadImageIntoTexture replaces its size and pixels with
        // the downloaded image.
        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(imageurl1);
        yield return www;
        if (www.error != null)
            yield break;

        if (www != null)
        {
            www.LoadImageIntoTexture(texture);
        }

        // A failed download stores no sprite, so the slot stays empty.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        // Once s1 is set, ContinueSendingData skips the campaign request for every later Exit_Ads.
        Sprite_Saver._Instance.s1 = sprite;
    }

    IEnumerator downloadImg2(string url)
    {
        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(imageurl2);
        yield return www;
        if (www.error != null)
            yield break;

        if (www != null)
        {
            www.LoadImageIntoTexture(texture);
        }

        // The sprite covers the whole texture, with its pivot at the centre.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        Sprite_Saver._Instance.s2 = sprite;
    }
    IEnumerator downloadImg3(string url)
    {
        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(imageurl3);
        yield return www;
        if (www.error != null)
            yield break;

        if (www != null)
        {
            www.LoadImageIntoTexture(texture);
        }

        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        Sprite_Saver._Instance.s3 = sprite;
    }
    /// <summary>
    /// General form used for every campaign in the reply; index selects the slot in Sprite_Saver.s
    /// that shares its link and creative id.
    /// </summary>
    IEnumerator downloadImg(string url, int index)
    {
        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(url);
        yield return www;
        Debug.Log("WWWWWWW::" + www.isDone + "   " + url);
        if (www.error != null)
            yield break;

        if (www != null)
        {
            www.LoadImageIntoTexture(texture);
        }

        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        // Sprite_Saver.s must still be the array sized in WaitForCampaigns, and index must be
        // below its length.
        Sprite_Saver._Instance.s[index] = sprite;
    }
    /// <summary>
    /// Needs Sprite_Saver.getExitSprite to have set currentIndex and a campaign reply to have
    /// filled creativeID. Because creativeID is static, this also works from a later scene's
    /// Exit_Ads.
    /// </summary>
    public void ClickExitAd()
    {
        WWWForm form = new WWWForm();
        string requestFrom = "android";
        var stringgameId = gameid.ToString();
        Debug.Log("Click exit ad ID" + creativeID[Sprite_Saver._Instance.currentIndex]);
        // A slot without a creative id sends no click request.
        if (creativeID[Sprite_Saver._Instance.currentIndex] != null)
        {
            form.AddField("creativeId", creativeID[Sprite_Saver._Instance.currentIndex]);
            form.AddField("requestFrom", requestFrom);

            Debug.Log("Downloaded Exit Ads");
            WWW www = new WWW(clickCounterURL, form);
            StartCoroutine(WaitForRequestCounter(www));
        }
    }
    /// <summary>
    /// Only logs the outcome; a failed count is not retried.
    /// </summary>
    IEnumerator WaitForRequestCounter(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("successful counter");
        }
        else
        {
            Debug.Log("Error in Counter");
        }
    }

    

}
