/*
 * Keeps a rotating set of banner ads fetched as JSON from a feed server for the hospital number in
 * Model, downloads each banner's image in the background, and tracks the current and previously
 * shown banner. LoadBannerList must run first: it moves m_index off -1 and fills the list, falling
 * back to a bundled default banner when nothing usable arrives, and until then GoNextBanner and
 * GoPrevBanner do nothing. Navigation skips banners whose image has not arrived yet and starts a
 * load for them, so a later call can land on them. ClickBanner requests the banner's ClickURL and
 * passes its LinkURL to Process.Start when it is an absolute http or https address.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ValdaLin.Data;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ValdaLin
{
    public class BannerModel
    {
        public ExpressModel Model { get; set; }
        public List<BannerData> List { get { return m_bannerList; } }
        protected List<BannerData> m_bannerList = new List<BannerData>();

        /// <summary>
        /// A value of -1 means no list has been loaded, so navigation is disabled and IsFirstImage
        /// and IsLastImage both report true.
        /// </summary>
        protected int m_index = -1;

        /// <summary>
        /// Shown from construction onward and reused as the only list entry when the feed yields no
        /// banners.
        /// </summary>
        protected BannerData defaultBanner1 = new BannerData();

        public BannerModel()
        {
            defaultBanner1.bitmap = global::ValdaLin.Properties.Resources.banner_01;
            PrevBanner              = defaultBanner1;
            CurrentBanner           = defaultBanner1;

        }

        public void GoNextBanner()
        {
            if (m_index == -1) return;
            if(m_bannerList.Count <= 1)
            {
                return;
            }

            // loopCnt limits the search to one full pass. Example: 3 banners, index 0, none
            // loaded: it tries 1, 2, then 0, starting a load for each, then restores index 0 and
            // leaves CurrentBanner unchanged.
            int loopCnt = 0;
            int prevIndex = m_index;
            while (true)
            {
                m_index++;
                if (m_index >= m_bannerList.Count)
                {
                    m_index = 0;
                }

                if (m_bannerList[m_index].IsLoad())
                {
                    PrevBanner = CurrentBanner;
                    CurrentBanner = m_bannerList[m_index];
                    break;
                }
                else
                {
                    // The load runs on another task, so this banner is still unloaded during this
                    // pass and can only be chosen by a later call.
                    LoadImage(m_bannerList[m_index]);
                }

                loopCnt++;
                if(loopCnt >= m_bannerList.Count)
                {
                    m_index = prevIndex;
                    return;
                }
            }

            
            
        }

        public void GoPrevBanner()
        {
            if (m_index == -1) return;
            if(m_bannerList.Count <= 1)
            {
                return;
            }

            int loopCnt = 0;
            int prevIndex = m_index;
            while (true)
            {

                // Walks backward with the same one-pass limit as GoNextBanner, wrapping from 0 to
                // Count - 1.
                m_index--;
                if (m_index < 0)
                {
                    m_index = m_bannerList.Count - 1;
                }

                if (m_bannerList[m_index].IsLoad())
                {
                    PrevBanner = CurrentBanner;
                    CurrentBanner = m_bannerList[m_index];
                    break;
                }
                else
                {
                    LoadImage(m_bannerList[m_index]);
                }

                loopCnt++;
                if(loopCnt >= m_bannerList.Count)
                {
                    m_index = prevIndex;
                    return;
                }
            }
   
        }

        public void LoadBannerList()
        {
            // Clearing first means a failed fetch ends in the default-banner fallback below
            // instead of keeping stale banners.
            m_bannerList.Clear();

            string jsonString = CallWeb();
            if (string.IsNullOrEmpty(jsonString)) return;
            try
            {

                // The response must be an object with a Result.Items array; any parse or
                // conversion error is swallowed by the empty catch, keeping only the banners added
                // before the error.
                var jarr = (JObject.Parse(jsonString))["Result"]["Items"].Children().ToList();
                foreach (var item in jarr)
                {
                    BannerData bannerData = item.ToObject<BannerData>();
                    m_bannerList.Add(bannerData);
                }

                //모든 이미지 로드
                for (int i = 0; i < m_bannerList.Count; i++)
                {
                    // Each download runs on its own task and this loop does not wait, so
                    // CurrentBanner may not have a bitmap yet.
                    LoadImage(m_bannerList[i]);
                }

                if (m_bannerList.Count > 0)
                {
                    m_index = 0;
                    // No previous banner at a fresh start.
                    PrevBanner = null;
                    CurrentBanner = m_bannerList[0];
                }
               
            }
            catch
            {

            }

            // Reached on no connection, an empty response, an empty Items array, or a failure
            // before any item was added; with a single entry, navigation returns at once.
            if(m_bannerList.Count < 1)
            {
                PrevBanner = null;
                m_index = 0;
                m_bannerList.Add(defaultBanner1);
                CurrentBanner = m_bannerList[0];
            }
            
        }

        public string CallWeb()
        {
            string jsonString = string.Empty;

            //인터넷 끊어지면 이미지 리스트 로드 하지 않음
            if (!UBHealthChecker.IsInternetConnect) return jsonString;

            // Model must be set before this runs, since this line sits outside the try. The
            // FeedServer app setting replaces the built-in base address.
            string url = (System.Configuration.ConfigurationManager.AppSettings["FeedServer"] ?? "https://www.clinic-ads.example") + "/ValdaLin/AdList?yoyangNum="+ Model.Data.HosNumber;

            try
            {
                // Any network or read failure leaves the empty string, which LoadBannerList treats
                // as no data.
                WebClient www = new WebClient();
                using (Stream ns = www.OpenRead(url))
                {
                    using (StreamReader sr = new StreamReader(ns))
                    {
                        jsonString = sr.ReadToEnd();
                        sr.Close();
                        ns.Close();
                    }
                }
            }
            catch
            {

            }

            return jsonString;

        }

        public void LoadImage(BannerData data)
        {
            // Without an imageURL no task is started and the banner keeps whatever bitmap it
            // already has.
            if (string.IsNullOrEmpty(data.imageURL)) return;
            Task.Factory.StartNew(() =>
            {

                WebClient www = new WebClient();
                try
                {
                    using (Stream ns = www.OpenRead(data.imageURL))
                    {
                        using (StreamReader sr = new StreamReader(ns))
                        {
                            using (Image img = Image.FromStream(sr.BaseStream))
                            {
                                // Copying into a new Bitmap lets the stream-backed Image be
                                // disposed; the field is set from the worker task, and a failed
                                // download leaves it unchanged.
                                data.bitmap = new Bitmap(img);
                            }
                        }
                    }
                }
                catch
                {

                }
            });

        }

        /// <summary>
        /// Runs synchronously on the caller's thread; ClickBanner discards the returned text.
        /// </summary>
        protected string CallURL(string url)
        {
            string respString = string.Empty;

            try
            {
                WebClient www = new WebClient();
                using (Stream ns = www.OpenRead(url))
                {
                    using (StreamReader sr = new StreamReader(ns))
                    {
                        respString = sr.ReadToEnd();
                        sr.Close();
                        ns.Close();
                    }
                }
            }
            catch
            {

            }

            return respString;

        }

        public void ClickBanner()
        {
            if (CurrentBanner == null) return;
            if (!string.IsNullOrEmpty(CurrentBanner.ClickURL))
            {
                CallURL(CurrentBanner.ClickURL);
            }
            if(!string.IsNullOrEmpty(CurrentBanner.LinkURL))
            {
                Uri linkUri;
                // Only absolute http or https links are launched; any other LinkURL is ignored.
                if (Uri.TryCreate(CurrentBanner.LinkURL, UriKind.Absolute, out linkUri) &&
                    (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(linkUri.AbsoluteUri);
                }
            }


        }

        public BannerData CurrentBanner { get; set; }
        public BannerData PrevBanner { get; set; }

        /// <summary>
        /// Both flags describe index position only, not whether the banners there have loaded.
        /// </summary>
        public bool IsFirstImage { get { return (m_index == 0 || m_index == -1); } }
        public bool IsLastImage { get { return (m_index == (m_bannerList.Count - 1) || m_index == -1); } }

        public int Count { get { return m_bannerList.Count; } }
        /// <summary>
        /// Null when there is no current banner or its image has not been downloaded yet.
        /// </summary>
        public Bitmap CurrentBitmap { get { return CurrentBanner == null ? null : CurrentBanner.bitmap; } }
        public Bitmap PrevBitmap { get { return PrevBanner == null ? null : PrevBanner.bitmap; } }
    }
}
