/*
 * Fetches a cross-promotion banner and shows it in the RawImage on this object. StartAds starts
 * LoadBanner at most once. LoadBanner requests the constant address, splits the reply on "-vg-",
 * keeps the second field as the click target and downloads the third field as an image. It then
 * loads the image into a texture, scales the image to the screen, assigns the texture to tempmat
 * and to the RawImage, and shows it. Click queries the click target with givelink=1 and opens the
 * reply only when it is an absolute http or https address.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace VELVADOR
{
    public class CrossPromo : MonoBehaviour
    {
        const string bannerId = "YOUR_BANNER_ID";
        const string firstPartLink = "http://ads.promo.example/md.request.php?s=";
        const string secondPartLink = "&o=YOUR_PUBLISHER_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid";

        /// <summary>
        /// Joined from three constants, so the whole request address is itself a compile-time
        /// constant.
        /// </summary>
        const string url = firstPartLink + bannerId + secondPartLink;

        string bannerUrl;
        Texture2D bannerImg;

        bool loadedinfo;
        float ratioscale;

        float imgWith;
        float imgHeight;
        //----------------------------value------------------------
        //put banner width & height here
        public int bwidth = 200;
        public int bheight = 166;
        //banner position
        public float bxp = 0.75f;
        public float byp = 0.4f;

        /// <summary>
        /// Guards StartAds against starting a second download; OnDestroy clears it.
        /// </summary>
        bool started;

        RawImage image;

        public Material tempmat;


        public int timer;

        public bool destroyads;

        private void Awake()
        {
            image = this.gameObject.GetComponent<RawImage>();
            // Kept hidden until a banner image has loaded and been assigned.
            image.enabled = false;
        }

        void Start()
        {
            StartAds();
        }


        public void StartAds()
        {
            if (!started)
            {
                started = true;
                StartCoroutine(LoadBanner());
            }
        }

        IEnumerator LoadBanner()
        {
            //Loads the banner id, go to the url to see output
            WWW www = new WWW(url);
            yield return www;

            //Seperates the id
            var arr = www.text.Split(new string[] { "-vg-" }, System.StringSplitOptions.None);
            // A reply without both fields, such as a failed request, leaves the banner hidden.
            if (arr.Length < 3)
                yield break;
            //Get the banner url
            bannerUrl = arr[1];

            //Get the banner image 
            www = new WWW(arr[2]);


            // The starting size is 300 by 250; LoadImageIntoTexture replaces both the size and the
            // pixels with those of the downloaded image.
            bannerImg = new Texture2D(300, 250, TextureFormat.RGB24, false);
            yield return www;
            www.LoadImageIntoTexture(bannerImg);



            // The scale is taken against a 1280 by 800 reference. On a 1920 by 1200 screen both
            // factors are 1.5, so the x and y local scale grow by half while z is kept.
            Vector3 scale = new Vector3((float)Screen.width / 1280, (float)Screen.height / 800, 1);
            // Multiplies the current scale, so each run of LoadBanner compounds on any earlier
            // scaling.
            image.transform.localScale = new Vector3(image.transform.localScale.x * scale.x, image.transform.localScale.y * scale.y, image.transform.localScale.z);



            loadedinfo = true;

            print("loadbanner");

            Debug.Log(bannerImg);

            // tempmat must be assigned in the inspector, since this line sets its texture.
            tempmat.mainTexture = bannerImg;
            image.texture = bannerImg;
            image.enabled = true;
        }


        //add this to your banner button
        public void Click()
        {
            StartCoroutine(HandleClick());
        }

        IEnumerator HandleClick()
        {
            WWW www = new WWW(bannerUrl + "&givelink=1");
            yield return www;
            Debug.Log("Click: " + www.text);
            if (IsWebLink(www.text))
            {
                Application.OpenURL(www.text);
            }
        }

        private static bool IsWebLink(string link)
        {
            System.Uri uri;
            // Null or empty text, and anything that does not parse as an absolute URI after
            // trimming, is rejected.
            if (string.IsNullOrEmpty(link) || !System.Uri.TryCreate(link.Trim(), System.UriKind.Absolute, out uri))
            {
                return false;
            }
            // Only http and https pass; any other scheme, such as file, returns false.
            return uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps;
        }

        void OnDestroy()
        {
            started = false;
        }
    }
}
