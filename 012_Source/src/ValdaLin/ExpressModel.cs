/*
 * Builds the application's in-memory model: module catalogs from embedded JSON resources and a
 * user file, a persisted settings object, and board, notice, schedule, banner and update
 * sub-models reached through read-only properties. Init runs the data health checks, then fills
 * the built-in, URL, custom and install module lists, and only then calls LoadConfig, because
 * LoadConfig resolves the saved module list against those catalogs and drops entries it cannot
 * match. Settings are written back as JSON by Close or SaveConfig, and custom modules by
 * SaveCustomModuleLibrary, whose file LoadCustomModuleLibrary reads again on the next start.
 * ModuleUpdateModel wraps a live service for version and download-list queries.
 */
#define TRACE
using System.Diagnostics;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ValdaLin.Data;
using System.Drawing;
using Newtonsoft.Json.Linq;
using System.Net;
using Newtonsoft.Json;

namespace ValdaLin
{
    /// <summary>
    /// Holds the sub-models and module lists for the session; the sub-models that need to call back
    /// receive a reference to this instance in the constructor.
    /// </summary>
    public class ExpressModel
    {
        /// <summary>
        /// Data service whose initial load and health checks are the first steps of Init.
        /// </summary>
        protected ExpressData m_expressData = new ExpressData();
        public ExpressData Data {
            get { return m_expressData; }
        }

        /// <summary>
        /// Built-in catalog read from the embedded module resource; LoadConfig sorts it by Name
        /// after reconciling the saved list.
        /// </summary>
        protected List<ModuleInfo> m_moduleLibList = new List<ModuleInfo>();
        /// <summary>
        /// Built-in URL catalog; its entries are available exactly when they carry a url.
        /// </summary>
        protected List<ModuleInfo> m_urlLibList = new List<ModuleInfo>();
        /// <summary>
        /// Custom entries backed by a file, read from the user module file; SaveCustomModuleLibrary
        /// writes them back together with the URL list below.
        /// </summary>
        protected List<ModuleInfo> m_customModuleList = new List<ModuleInfo>();
        /// <summary>
        /// Custom entries with a url and no file, read from and saved to the same user module file.
        /// </summary>
        protected List<ModuleInfo> m_customUrlModuleList = new List<ModuleInfo>();

        public List<ModuleInfo> ModuleLib {
            get { return m_moduleLibList; }
        }

        public List<ModuleInfo> UrlLib {
            get { return m_urlLibList; }
        }

        /// <summary>
        /// Reads through m_config on each access, so after LoadConfig replaces the Config object
        /// this returns the new list, while a reference taken earlier still points at the old one.
        /// </summary>
        public List<ModuleInfo> Modules {
            get { return m_config.ModuleList; }
        }

        public List<ModuleInfo> CustomFileLib {
            get { return m_customModuleList; }
        }

        public List<ModuleInfo> CustomUrlLib {
            get { return m_customUrlModuleList; }
        }

        /// <summary>
        /// Public as a field as well as through Banner; both give the same instance.
        /// </summary>
        public BannerModel m_banner = new BannerModel();
        public BannerModel Banner {
            get { return m_banner; }
        }

        /// <summary>
        /// The four board models differ only in the board type and page address the constructor
        /// assigns.
        /// </summary>
        protected AlromexBoardModel m_boardNotice = new AlromexBoardModel();
        public AlromexBoardModel NoticeNews {
            get { return m_boardNotice; }
        }
        protected AlromexBoardModel m_boardMedicalNews = new AlromexBoardModel();
        public AlromexBoardModel MedicalNews {
            get { return m_boardMedicalNews; }
        }
        protected AlromexBoardModel m_boardProductNews = new AlromexBoardModel();
        public AlromexBoardModel ProductNews {
            get { return m_boardProductNews; }
        }
        protected AlromexBoardModel m_boardFAQ = new AlromexBoardModel();
        public AlromexBoardModel FAQ {
            get { return m_boardFAQ; }
        }

        protected AlromexNoticeModel m_notice = new AlromexNoticeModel();
        public AlromexNoticeModel Notice {
            get { return m_notice; }
        }

        protected AlromexScheduleModel m_schedule = new AlromexScheduleModel();
        public AlromexScheduleModel Schedule {
            get { return m_schedule; }
        }

        protected ModuleUpdateModel m_updateModel = new ModuleUpdateModel();
        public ModuleUpdateModel UpdateModule {
            get { return m_updateModel; }
        }

        /// <summary>
        /// Starts as a default Config so the migration and viewMode branches of LoadConfig have an
        /// object to fill; LoadConfig may replace it with a deserialized one.
        /// </summary>
        protected Config m_config = new Config();
        public Config Config {
            get { return m_config; }
        }

        /// <summary>
        /// Raw record of custom modules as stored on disk; replaced when that file parses and
        /// rebuilt from the custom lists by SaveCustomModuleLibrary.
        /// </summary>
        protected ModuleConfig m_moduleConfig = new ModuleConfig();
        public ModuleConfig ModuleConfig {
            get { return m_moduleConfig; }
        }

        /// <summary>
        /// Filled from the embedded install-module resource and searched by FindInstallModule.
        /// </summary>
        protected InstallModuleConfig m_installModuleConfig = new InstallModuleConfig();
        public InstallModuleConfig InstallModuleConfig {
			get { return m_installModuleConfig; }
		}

        /// <summary>
        /// Tags each board with its type and page address and hands this model to the notice,
        /// schedule and banner objects; no file or network work happens here, all of that waits for
        /// Init.
        /// </summary>
        public ExpressModel()
        {
            m_boardNotice.type  = AlromexBoardModel.BoardType.Notice;
            m_boardMedicalNews.type = AlromexBoardModel.BoardType.MedicalNews;
            m_boardProductNews.type = AlromexBoardModel.BoardType.ProductNews;
            m_boardFAQ.type  = AlromexBoardModel.BoardType.FAQ;

            m_notice.model = this;
            m_schedule.model = this;
            m_banner.Model = this;

            m_boardNotice.URL = "https://www.vendor.example/CustomerCenter/CC04";
            m_boardProductNews.URL = "https://www.vendor.example/CustomerCenter/CC05";
            m_boardMedicalNews.URL = "https://www.vendor.example/CustomerCenter/CC06";
            m_boardFAQ.URL = "https://www.vendor.example/CustomerCenter/CC09";
        }
        /// <summary>
        /// Startup sequence; each step is traced before it runs, so the last trace line shows which
        /// step was in progress if one fails.
        /// </summary>
        public void Init()
        {
            Trace.Write("Load InitData");
            m_expressData.LoadInitData();
            Trace.Write("Health Check");
            m_expressData.HealthCheck();
            Trace.Write("Pg Check");
            m_expressData.PgHealthCheck();
            Trace.Write("Module Library");
            LoadModuleLibrary();
            Trace.Write("URL Library");
            LoadUrlLibray();
            Trace.Write("Custom Library");
            LoadCustomModuleLibrary();
            Trace.Write("Install Module Library");
            LoadInstallModuleLibrary();
            Trace.Write("Merge Library");
            Trace.Write("Load Config");
            // Must run after the four library loads: it resolves saved modules by id, url or file
            // against those lists, and with empty libraries it would discard every saved entry.
            LoadConfig();
            Trace.Write("Init End");
        }

        /// <summary>
        /// Reruns only the data health check from Init, without reloading libraries or settings.
        /// </summary>
        public void CheckHealth()
        {
            m_expressData.HealthCheck();
        }

        public void CheckPgHealth()
        {
            m_expressData.PgHealthCheck();
        }

        /// <summary>
        /// Persists m_config as compact JSON with null members left out; any failure in serializing
        /// or writing is swallowed, so closing does not throw from here.
        /// </summary>
        public void Close()
        {
            try
            {
                var saveData = JsonConvert.SerializeObject(m_config, Newtonsoft.Json.Formatting.None,
                                new JsonSerializerSettings
                                {
                                    NullValueHandling = NullValueHandling.Ignore
                                });
                // Skips the write when the output is blank or starts with a NUL character, leaving
                // the previous settings file in place.
                if (!string.IsNullOrEmpty(saveData.Trim()) && saveData[0] != '\0')
                {
                    System.IO.File.WriteAllText(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.Config", saveData);
                }
            }
            catch
			{ }
        }

        /// <summary>
        /// Loads settings from the JSON file, falling back to its backup copy and then to the older
        /// ini file via the migration helper, then reconciles the saved module list with the
        /// catalogs and sorts the built-in catalog.
        /// </summary>
        public void LoadConfig()
        {
            if (System.IO.File.Exists(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.Config"))
            {
                try
                {
                    var readData = System.IO.File.ReadAllText(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.Config");
                    // A blank main file falls through to the backup copy instead of being
                    // deserialized.
                    if (!string.IsNullOrEmpty(readData.Trim()))
                    {
                        // Json.NET returns null for content such as the literal null, which leads
                        // to the fresh-Config path below.
                        m_config = JsonConvert.DeserializeObject<Config>(readData);
                        if (m_config != null)
                        {
                            // Only a file that parsed to a non-null Config is copied over the
                            // backup, so the backup holds the last settings that parsed.
                            System.IO.File.Copy(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.Config", UBYsrFolder.GetFolder() + @"\\exe\\Priridex.Config.Back", true);
                        }
                        else
                        {
                            // Starts over from defaults, then imports the older ini settings if
                            // that file exists.
                            m_config = new Config();
                            if (System.IO.File.Exists(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.ini"))
                            {
                                new UBMigrationPriridex { Config = m_config, Model = this }.Migration(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.ini");
                            }
                            // Chooses view mode 1 when the first screen's working area, which
                            // excludes the taskbar, is narrower than 1280 or shorter than 1024,
                            // else 0; a 1280x1024 display with a 40-pixel taskbar has a working
                            // height of 984 and so gets mode 1.
                            if (Screen.AllScreens[0].WorkingArea.Width < 1280 ||
                                Screen.AllScreens[0].WorkingArea.Height < 1024)
                            {
                                m_config.viewMode = 1;
                            }
                            else
                            {
                                m_config.viewMode = 0;
                            }
                        }
                    }
                    else
                    {
                        // With a blank main file the backup is tried; when the backup parses to a
                        // non-null Config, its saved viewMode is kept and not recomputed.
                        if(System.IO.File.Exists(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.Config.Back"))
                        {
                            var readDataBack = System.IO.File.ReadAllText(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.Config.Back");
                            if (!string.IsNullOrEmpty(readDataBack.Trim()))
                            {
                                m_config = JsonConvert.DeserializeObject<Config>(readDataBack);
                                if (m_config == null)
                                {
                                    m_config = new Config();
                                    if (System.IO.File.Exists(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.ini"))
                                    {
                                        new UBMigrationPriridex { Config = m_config, Model = this }.Migration(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.ini");
                                    }
                                    if (Screen.AllScreens[0].WorkingArea.Width < 1280 ||
                                        Screen.AllScreens[0].WorkingArea.Height < 1024)
                                    {
                                        m_config.viewMode = 1;
                                    }
                                    else
                                    {
                                        m_config.viewMode = 0;
                                    }
                                }
                            }
                        }
                        else if (Screen.AllScreens[0].WorkingArea.Width < 1280 ||
                        Screen.AllScreens[0].WorkingArea.Height < 1024)
                        {
                            m_config.viewMode = 1;
                        }
                        else
                        {
                            m_config.viewMode = 0;
                        }
                    }
                }
                catch
                {
                    // 파일 읽기에서 에러시에 이전 방식으로 파일을 읽어오기로 변경한다.
                    if (System.IO.File.Exists(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.ini"))
                    {
                        // Reached when reading, parsing or the backup copy throws; the ini
                        // migration fills whatever m_config holds, which is the parsed Config when
                        // only the copy failed.
                        new UBMigrationPriridex { Config = m_config, Model = this }.Migration(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.ini");
                    }
                    if (Screen.AllScreens[0].WorkingArea.Width < 1280 ||
                        Screen.AllScreens[0].WorkingArea.Height < 1024)
                    {
                        m_config.viewMode = 1;
                    }
                    else
                    {
                        m_config.viewMode = 0;
                    }
                }
            }
            else
            {
                // No settings file at all, as on a first run: import from the ini if present into
                // the default Config.
                if (System.IO.File.Exists(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.ini"))
                {
                    new UBMigrationPriridex { Config = m_config, Model = this }.Migration(UBYsrFolder.GetFolder() + @"\\exe\\Priridex.ini");
                }
                if (Screen.AllScreens[0].WorkingArea.Width < 1280 ||
                        Screen.AllScreens[0].WorkingArea.Height < 1024)
                {
                    m_config.viewMode = 1;
                }
                else
                {
                    m_config.viewMode = 0;
                }
            }
            // An empty saved list is seeded with the built-in catalog; the same ModuleInfo objects
            // are added, so changes to an entry show in both lists.
            if (m_config.ModuleList.Count == 0)
            {
                for (int i = 0; i < m_moduleLibList.Count; i++)
                {
                    m_config.ModuleList.Add(m_moduleLibList[i]);
                }
            }
            else
            {
                // Init ModuleList
                for (int i = 0; i < m_config.ModuleList.Count; i++)
                {
                    // Resolves each saved entry in a fixed order: built-in by id, then the URL
                    // catalog and custom URL list by url ignoring case, then the custom file list
                    // by file path ignoring case; the first hit wins, so a saved url differing
                    // from a catalog url only in letter case still matches.
                    var moduleInfo = m_moduleLibList.FirstOrDefault(x => x.id == m_config.ModuleList[i].id);
                    if (moduleInfo == null)
                    {
                        moduleInfo = m_urlLibList.FirstOrDefault(x => !string.IsNullOrEmpty(x.url) && !string.IsNullOrEmpty(m_config.ModuleList[i].url) && x.url.ToUpper().CompareTo(m_config.ModuleList[i].url.ToUpper()) == 0);
                    }
                    if (moduleInfo == null)
                    {
                        moduleInfo = m_customUrlModuleList.FirstOrDefault(x => !string.IsNullOrEmpty(x.url) && !string.IsNullOrEmpty(m_config.ModuleList[i].url) && x.url.ToUpper().CompareTo(m_config.ModuleList[i].url.ToUpper()) == 0);
                    }
                    if (moduleInfo == null)
                    {
                        moduleInfo = m_customModuleList.FirstOrDefault(x => !string.IsNullOrEmpty(x.file) && !string.IsNullOrEmpty(m_config.ModuleList[i].file) && x.file.ToUpper().CompareTo(m_config.ModuleList[i].file.ToUpper()) == 0);
                    }
                    if (moduleInfo != null)
                    {
                        // Refreshes names, paths, images, size and state from the catalog entry
                        // while keeping the saved entry's own id and list position, so the user's
                        // order survives catalog changes.
                        m_config.ModuleList[i].Name = moduleInfo.Name;
                        m_config.ModuleList[i].file = moduleInfo.file;
                        m_config.ModuleList[i].url = moduleInfo.url;
                        m_config.ModuleList[i].SetResourceName(moduleInfo.GetResourceName());
                        m_config.ModuleList[i].SetParameter(moduleInfo.GetParamter());
                        m_config.ModuleList[i].SetBitmap(moduleInfo.GetBitmap());
                        m_config.ModuleList[i].SetWidth(moduleInfo.Bounds().Width);
                        m_config.ModuleList[i].SetHeight(moduleInfo.Bounds().Height);

                        m_config.ModuleList[i].SetAvailable(moduleInfo.IsAvailable());
                        m_config.ModuleList[i].SetCustom(moduleInfo.IsCustom());
                        m_config.ModuleList[i].SetStatus(moduleInfo.GetStatus());
                    }
                    else
                    {
                        // Unmatched entries are marked null here and removed in the next loop, so
                        // indices in this loop stay stable.
                        m_config.ModuleList[i] = null;
                    }
                }
                // Removes backwards so each RemoveAt leaves the indices not yet visited unchanged.
                for (int i = m_config.ModuleList.Count - 1; i >= 0; i--)
                {
                    if (m_config.ModuleList[i] == null)
                    {
                        m_config.ModuleList.RemoveAt(i);
                    }
                }
            }
            // Sorts by Name with string.CompareTo; an entry with an empty or null Name sorts
            // before a named one and two unnamed entries compare equal. This runs after the
            // seeding above, so a freshly seeded ModuleList keeps the resource's order.
            m_moduleLibList.Sort((a, b) =>
            {
                if (!string.IsNullOrEmpty(a.Name) || !string.IsNullOrEmpty(b.Name))
                {
                    if (!string.IsNullOrEmpty(a.Name))
                    {
                        if (!string.IsNullOrEmpty(b.Name))
                        {
                            return a.Name.CompareTo(b.Name);
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return 0;
                }
            });
        }

        /// <summary>
        /// Same as Close, including swallowing write errors.
        /// </summary>
        public void SaveConfig()
        {
            Close();
        }

        /// <summary>
        /// Builds the built-in catalog from the embedded JSON, whose top-level Modules array holds
        /// one object per module; one try covers the whole loop, so the first entry that throws
        /// ends loading and keeps the entries added so far.
        /// </summary>
        protected void LoadModuleLibrary()
        {
            var moduleLibrary = Properties.Resources.ValdaLinModule;
            try
            {
                foreach (var module in JObject.Parse(moduleLibrary)["Modules"].Children().ToList())
                {
                    ModuleLibInfo libInfo = module.ToObject<ModuleLibInfo>();
                    ModuleInfo moduleInfo = new ModuleInfo();
                    moduleInfo.id = libInfo.id;
                    moduleInfo.Name = libInfo.Name;
                    // The file name goes through UBYsrFolder.GetRealFileName here and again at the
                    // existence check below.
                    moduleInfo.file = UBYsrFolder.GetRealFileName(libInfo.file);
                    moduleInfo.url = libInfo.url;
                    moduleInfo.SetParameter(libInfo.parameter);
                    moduleInfo.SetResourceName(libInfo.resource);
                    moduleInfo.SetAvailable(false);
                    moduleInfo.SetStatus(0);
                    // A file-backed entry is available only if its file exists; a url-only entry
                    // is always available; an entry with neither stays unavailable.
                    if (!string.IsNullOrEmpty(moduleInfo.file))
                    {
                        if (System.IO.File.Exists(UBYsrFolder.GetRealFileName(moduleInfo.file)))
                        {
                            moduleInfo.SetAvailable(true);
                        }
                    }
                    else if (!string.IsNullOrEmpty(moduleInfo.url))
                    {
                        moduleInfo.SetAvailable(true);
                    }
                    // Added before its bitmap and height are set; the list holds the object
                    // itself, so those later changes still show in the list.
                    m_moduleLibList.Add(moduleInfo);
                    moduleInfo.SetBitmap((Bitmap)Properties.Resources.ResourceManager.GetObject(moduleInfo.GetResourceName()));
                    if (moduleInfo.GetBitmap() != null)
                    {
                        // Scales height to keep the image's proportions: with a bounds width of 64
                        // and a 32x48 bitmap, ratio is 2 and height becomes 96.
                        float ratio = moduleInfo.Bounds().Width / moduleInfo.GetBitmap().Width;
                        moduleInfo.SetHeight(ratio * moduleInfo.GetBitmap().Height);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds the URL catalog; unlike the built-in loader each entry has its own try, so a bad
        /// entry or failed icon download skips only that entry.
        /// </summary>
        protected void LoadUrlLibray()
        {
            var moduleLibrary = Properties.Resources.ValdaLinURL;
            try
            {
                foreach (var module in JObject.Parse(moduleLibrary)["Modules"].Children().ToList())
                try
                {
                    ModuleLibInfo libInfo = module.ToObject<ModuleLibInfo>();
                    ModuleInfo moduleInfo = new ModuleInfo();
                    moduleInfo.id = libInfo.id;
                    moduleInfo.Name = libInfo.Name;
                    moduleInfo.url = libInfo.url;
                    moduleInfo.SetParameter(libInfo.parameter);
                    // Without a resource name the icon is fetched synchronously from the entry's
                    // icon address, blocking the caller until the response arrives, and is used
                    // only if the response content type contains image.
                    if (string.IsNullOrEmpty(libInfo.resource))
                    {
                        if (!string.IsNullOrEmpty(libInfo.icon))
                        {
                            WebRequest request = WebRequest.Create(libInfo.icon);
                            WebResponse response = request.GetResponse();
                            if (response.ContentType.IndexOf("image") != -1)
                            {
                                System.Drawing.Image image = System.Drawing.Image.FromStream(response.GetResponseStream());
                                moduleInfo.SetBitmap((Bitmap)image);
                            }
                        }
                    }
                    else
                    {
                        // Embedded resources may be stored as Icon or Bitmap; an Icon is converted
                        // so the entry always holds a Bitmap.
                        var obj = Properties.Resources.ResourceManager.GetObject(libInfo.resource);
                        if (typeof(Icon).Equals(obj.GetType()))
                        {
                            Icon bmp = (Icon)obj;
                            moduleInfo.SetBitmap(bmp.ToBitmap());
                        }
                        else
                        {
                            Bitmap bmp = (Bitmap)obj;
                            moduleInfo.SetBitmap(bmp);
                        }
                    }
                    moduleInfo.SetResourceName(libInfo.resource);
                    moduleInfo.SetAvailable(false);
                    moduleInfo.SetStatus(0);
                    // URL entries count as available whenever they have a url, with no
                    // reachability check.
                    if (!string.IsNullOrEmpty(moduleInfo.url))
                    {
                        moduleInfo.SetAvailable(true);
                    }
                    m_urlLibList.Add(moduleInfo);
                    if (moduleInfo.GetBitmap() != null)
                    {
                        float ratio = moduleInfo.Bounds().Width / moduleInfo.GetBitmap().Width;
                        moduleInfo.SetHeight(ratio * moduleInfo.GetBitmap().Height);
                    }
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Reads the user module file into m_moduleConfig and turns each record into a ModuleInfo
        /// marked custom, routing it to the file or URL list; nothing happens when the file is
        /// absent.
        /// </summary>
        protected void LoadCustomModuleLibrary()
        {
            if (System.IO.File.Exists(UBYsrFolder.GetFolder() + @"\\exe\\ValdaLin.minfo"))
            {
                try
                {
                    var readString = System.IO.File.ReadAllText(UBYsrFolder.GetFolder() + @"\\exe\\ValdaLin.minfo");
                    if (!string.IsNullOrEmpty(readString))
                    {
                        // A read or parse failure is swallowed and m_moduleConfig keeps its
                        // previous value for the loop below.
                        m_moduleConfig = JsonConvert.DeserializeObject<ModuleConfig>(readString);
                    }
                }
                catch
                { }
                for (int i = 0; i < m_moduleConfig.ModuleList.Count; i++)
                {
                    ModuleLibInfo libInfo = m_moduleConfig.ModuleList[i];
                    ModuleInfo moduleInfo = new ModuleInfo();
                    moduleInfo.id = libInfo.id;
                    moduleInfo.Name = libInfo.Name;
                    moduleInfo.file = libInfo.file;
                    moduleInfo.url = libInfo.url;
                    moduleInfo.SetResourceName(libInfo.resource);
                    moduleInfo.SetParameter(libInfo.parameter);
                    moduleInfo.SetAvailable(false);
                    moduleInfo.SetStatus(0);
                    // A file entry without a resource name takes its icon from the file itself,
                    // and only when the file exists; any other entry looks its image up by
                    // resource name.
                    if (!string.IsNullOrEmpty(moduleInfo.file) && string.IsNullOrEmpty(libInfo.resource))
                    {
                        if (System.IO.File.Exists(moduleInfo.file))
                        {
                            moduleInfo.SetBitmap(UBFile.GetFileIcon(moduleInfo.file));
                        }
                    }
                    else
                    {
                        moduleInfo.SetBitmap((Bitmap)Properties.Resources.ResourceManager.GetObject(libInfo.resource));
                    }
                    // Marks the entry as user-defined; LoadConfig copies this flag onto matching
                    // saved modules.
                    moduleInfo.SetCustom(true);
                    if (moduleInfo.GetBitmap() != null)
                    {
                        float ratio = moduleInfo.Bounds().Width / moduleInfo.GetBitmap().Width;
                        moduleInfo.SetHeight(ratio * moduleInfo.GetBitmap().Height);
                    }
                    // Entries with a file go to the file list even when the file is missing, kept
                    // but unavailable; url-only entries go to the URL list as available; entries
                    // with neither are dropped, so they vanish on the next
                    // SaveCustomModuleLibrary.
                    if (!string.IsNullOrEmpty(moduleInfo.file))
                    {
                        if (System.IO.File.Exists(moduleInfo.file))
                        {
                            moduleInfo.SetAvailable(true);
                        }
                        m_customModuleList.Add(moduleInfo);
                    }
                    else if (!string.IsNullOrEmpty(moduleInfo.url))
                    {
                        moduleInfo.SetAvailable(true);
                        m_customUrlModuleList.Add(moduleInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Reads install-module descriptions from the embedded JSON and appends them, so a second
        /// call would add duplicates and FindInstallModule would return the first of them.
        /// </summary>
        protected void LoadInstallModuleLibrary()
        {
            var moduleLibrary = Properties.Resources.ValdaLinInstallModule;
            try
            {
                foreach (var module in JObject.Parse(moduleLibrary)["Modules"].Children().ToList())
                {
                    InstallModuleInfo libInfo = module.ToObject<InstallModuleInfo>();
                    InstallModuleInfo moduleInfo = new InstallModuleInfo();
                    moduleInfo.id = libInfo.id;
                    moduleInfo.installFile = libInfo.installFile;
                    moduleInfo.caption = libInfo.caption;
                    moduleInfo.message = libInfo.message;
                    moduleInfo.failCaption = libInfo.failCaption;
                    moduleInfo.failMsg = libInfo.failMsg;
                    m_installModuleConfig.ModuleList.Add(moduleInfo);
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the on-disk record from both custom lists, file entries first, with icon left
        /// blank because the custom loader derives images from the file or resource and never reads
        /// icon; unlike Close it has no try, so write failures reach the caller.
        /// </summary>
        public void SaveCustomModuleLibrary()
        {
            m_moduleConfig.ModuleList.Clear();
            for (int i = 0; i < m_customModuleList.Count; i++)
            {
                ModuleInfo moduleInfo = m_customModuleList[i];
                ModuleLibInfo libInfo = new ModuleLibInfo();
                libInfo.id = moduleInfo.id;
                libInfo.Name = moduleInfo.Name;
                libInfo.resource = moduleInfo.GetResourceName();
                libInfo.file = moduleInfo.file;
                libInfo.url = moduleInfo.url;
                libInfo.parameter = moduleInfo.GetParamter();
                libInfo.icon = "";
                
                m_moduleConfig.ModuleList.Add(libInfo);
            }
            for (int i = 0; i < m_customUrlModuleList.Count; i++)
            {
                ModuleInfo moduleInfo = m_customUrlModuleList[i];
                ModuleLibInfo libInfo = new ModuleLibInfo();
                libInfo.id = moduleInfo.id;
                libInfo.Name = moduleInfo.Name;
                libInfo.resource = moduleInfo.GetResourceName();
                libInfo.file = moduleInfo.file;
                libInfo.url = moduleInfo.url;
                libInfo.parameter = moduleInfo.GetParamter();
                libInfo.icon = "";

                m_moduleConfig.ModuleList.Add(libInfo);
            }
            System.IO.File.WriteAllText(UBYsrFolder.GetFolder() + @"\\exe\\ValdaLin.minfo", JsonConvert.SerializeObject(m_moduleConfig, Newtonsoft.Json.Formatting.None,
                            new JsonSerializerSettings
                            {
                                NullValueHandling = NullValueHandling.Ignore
                            }));
        }

        /// <summary>
        /// Applies a change set from another resource manager to the given library: each entry of
        /// its Modules array with action 1 adds the module or updates the one with the same id,
        /// action 2 removes it by id, and other actions are ignored.
        /// </summary>
        protected void LoadModuleLibraryFromExternal(System.Resources.ResourceManager rm, string moduleName, List<ModuleInfo> library)
        {
            var moduleLibrary = rm.GetObject(moduleName).ToString();
            if (!string.IsNullOrEmpty(moduleLibrary))
            {
                foreach (var module in JObject.Parse(moduleLibrary)["Modules"].Children().ToList())
                {
                    ModuleExpandInfo exInfo = module.ToObject<ModuleExpandInfo>();
                    if (exInfo.action == 1)
                    {
                        var libInfo = library.FirstOrDefault(x => x.id == exInfo.id);
                        if (libInfo == null)
                        {
                            // Resource lookup falls back to this assembly's resources; an entry
                            // whose image is found in neither is skipped entirely.
                            var resourceObj = rm.GetObject(exInfo.resource);
                            if (resourceObj == null)
                            {
                                resourceObj = Properties.Resources.ResourceManager.GetObject(exInfo.resource);
                            }
                            if (resourceObj != null)
                            {
                                var moduleInfo = new ModuleInfo();
                                moduleInfo.id = exInfo.id;
                                moduleInfo.file = exInfo.file;
                                moduleInfo.Name = exInfo.Name;
                                moduleInfo.url = exInfo.url;
                                moduleInfo.SetParameter(exInfo.parameter);
                                // Copies the image into a new Bitmap instead of keeping the
                                // resource object.
                                moduleInfo.SetBitmap(new System.Drawing.Bitmap(((Bitmap)resourceObj)));
                                moduleInfo.SetResourceName(exInfo.resource);
                                moduleInfo.SetAvailable(false);
                                moduleInfo.SetStatus(0);
                                if (!string.IsNullOrEmpty(moduleInfo.file))
                                {
                                    if (System.IO.File.Exists(UBYsrFolder.GetRealFileName(moduleInfo.file)))
                                    {
                                        moduleInfo.SetAvailable(true);
                                    }
                                }
                                else if (!string.IsNullOrEmpty(moduleInfo.url))
                                {
                                    moduleInfo.SetAvailable(true);
                                }
                                if (moduleInfo.GetBitmap() != null)
                                {
                                    float ratio = moduleInfo.Bounds().Width / moduleInfo.GetBitmap().Width;
                                    moduleInfo.SetHeight(ratio * moduleInfo.GetBitmap().Height);
                                }
                                
                                // An index of -1 appends; any other value inserts at that position
                                // and shifts later entries, and it must lie between 0 and the
                                // list's count or Insert throws.
                                if(exInfo.index != -1)
                                {
                                    library.Insert(exInfo.index, moduleInfo);
                                }
                                else
                                {
                                    library.Add(moduleInfo);
                                }
                            }
                        }
                        else
                        {
                            var resourceObj = rm.GetObject(exInfo.resource);
                            if (resourceObj == null)
                            {
                                resourceObj = Properties.Resources.ResourceManager.GetObject(exInfo.resource);
                            }
                            if (resourceObj != null)
                            {
                                // Updates the existing object in place, keeping its id and list
                                // position; an update whose image cannot be found leaves the entry
                                // unchanged.
                                libInfo.file = exInfo.file;
                                libInfo.Name = exInfo.Name;
                                libInfo.url = exInfo.url;
                                libInfo.SetParameter(exInfo.parameter);
                                libInfo.SetBitmap(new System.Drawing.Bitmap(((Bitmap)resourceObj)));
                                libInfo.SetResourceName(exInfo.resource);
                                libInfo.SetAvailable(false);
                                libInfo.SetStatus(0);
                                if (!string.IsNullOrEmpty(libInfo.file))
                                {
                                    if (System.IO.File.Exists(UBYsrFolder.GetRealFileName(libInfo.file)))
                                    {
                                        libInfo.SetAvailable(true);
                                    }
                                }
                                else if (!string.IsNullOrEmpty(libInfo.url))
                                {
                                    libInfo.SetAvailable(true);
                                }
                                if (libInfo.GetBitmap() != null)
                                {
                                    float ratio = libInfo.Bounds().Width / libInfo.GetBitmap().Width;
                                    libInfo.SetHeight(ratio * libInfo.GetBitmap().Height);
                                }
                            }
                        }
                    }
                    else if (exInfo.action == 2)
                    {
                        // Removes only the first entry with that id; a missing id is ignored.
                        var libInfo = library.FirstOrDefault(x => x.id == exInfo.id);
                        if (libInfo != null)
                        {
                            library.Remove(libInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set only inside the assembly, by CheckLiveUpdate.
        /// </summary>
        public bool HasNewUpdate { get; internal set;
        }

        protected void CheckLiveUpdate()
        {
            var dlList = m_updateModel.DownloadList;
            var dnList = m_updateModel.AvailableDownlist;
            // True when either download list from the live service is non-empty.
            HasNewUpdate = !string.IsNullOrEmpty(dlList) || !string.IsNullOrEmpty(dnList);
        }

        /// <summary>
        /// Stored in m_config, so Close saves it and LoadConfig reads it back.
        /// </summary>
        public string LastLoginUser
        {
            get { return m_config.LastUserID; }
            set { m_config.LastUserID = value; }
        }
    

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: it's becomes
        /// it''s.
        /// </summary>
        public static string SQLText(string v)
        {
            return v.Replace("'","''");
        }

        /// <summary>
        /// Linear search that returns the first install module with the id, or null when none
        /// matches.
        /// </summary>
        public InstallModuleInfo FindInstallModule(int id)
        {
            foreach (var m in m_installModuleConfig.ModuleList)
            {
                if (m.id == id)
                {
                    return m;
                }
            }
            return null;
        }
	}

    /// <summary>
    /// Answers version and download-list queries, mostly by passing them to a live service created
    /// with the model.
    /// </summary>
    public class ModuleUpdateModel
    {
        public ExpressData data { get; set; }
        protected UBLiveService liveService = new UBLiveService();

        public ModuleUpdateModel()
        {
        }

        /// <summary>
        /// Returns the trimmed text after the first equals sign of the first line that begins with
        /// key, or an empty string when no line does; RUNVER = 2.1 yields 2.1, and a matching line
        /// without an equals sign yields the whole line trimmed.
        /// </summary>
        protected string GetString(string[] _iniData, string key)
        {
            var src = _iniData.FirstOrDefault(x => x.StartsWith(key));

            if (src == null)
                return string.Empty;

            int pos = src.IndexOf("=", StringComparison.Ordinal) + 1;
            return src.Substring(pos).Trim();
        }

        /// <summary>
        /// Prefers the RUNVER value from Updater.ini in the folder from UBYsrFolder.GetFolder, and
        /// asks the live service only when that file is absent.
        /// </summary>
        public string GetLastToolVersion
        {
            get
            {
                var filepath = System.IO.Path.Combine(UBYsrFolder.GetFolder(), "Updater.ini");
                if (System.IO.File.Exists(filepath))
                {
                    var viewer_file = System.IO.File.ReadAllLines(filepath);
                    return GetString(viewer_file, "RUNVER");
                }
                else
                {
                    return liveService.LastToolVersion;
                }
            }
        }

        /// <summary>
        /// Always asks the live service, unlike GetLastToolVersion, which prefers the local ini
        /// file.
        /// </summary>
        public string GetUpdateVersion
        {
            get
            {
                return liveService.LastToolVersion;
            }
        }

        /// <summary>
        /// One of the two lists CheckLiveUpdate tests to set HasNewUpdate.
        /// </summary>
        public string DownloadList
        {
            get { return liveService.DownLoadList; }
        }

        public string AvailableDownlist
        {
            get { return liveService.AvailableDownloadList; }
        }

        public string Health
        {
            get { return liveService.Health; }
        }
    }
}
