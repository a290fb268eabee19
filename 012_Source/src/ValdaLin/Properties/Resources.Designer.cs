namespace ValdaLin.Properties
{
    using System.Drawing;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("ValdaLin.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static Bitmap GetBitmap(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name, resourceCulture);
        }

        internal static Bitmap Active { get { return GetBitmap("Active"); } }
        internal static Bitmap adrgman { get { return GetBitmap("adrgman"); } }
        internal static Bitmap adrug { get { return GetBitmap("adrug"); } }
        internal static Bitmap alphan { get { return GetBitmap("alphan"); } }
        internal static Bitmap banner_01 { get { return GetBitmap("banner_01"); } }
        internal static Bitmap banner_02 { get { return GetBitmap("banner_02"); } }
        internal static Bitmap btnCancel { get { return GetBitmap("btnCancel"); } }
        internal static Bitmap btnOK { get { return GetBitmap("btnOK"); } }
        internal static Bitmap checkup { get { return GetBitmap("checkup"); } }
        internal static Bitmap ComboButton { get { return GetBitmap("ComboButton"); } }
        internal static Bitmap zalrarenconfig { get { return GetBitmap("zalrarenconfig"); } }
        internal static Bitmap Delete { get { return GetBitmap("Delete"); } }
        internal static Bitmap DragDrop { get { return GetBitmap("DragDrop"); } }
        internal static Bitmap drg { get { return GetBitmap("drg"); } }
        internal static Bitmap elephant { get { return GetBitmap("elephant"); } }
        internal static Bitmap Error { get { return GetBitmap("Error"); } }
        internal static Bitmap fconfig { get { return GetBitmap("fconfig"); } }
        internal static Bitmap fcounti { get { return GetBitmap("fcounti"); } }
        internal static Bitmap fcounto { get { return GetBitmap("fcounto"); } }
        internal static Bitmap fdm { get { return GetBitmap("fdm"); } }
        internal static Bitmap fform { get { return GetBitmap("fform"); } }
        internal static Bitmap File1 { get { return GetBitmap("File1"); } }
        internal static Bitmap File2 { get { return GetBitmap("File2"); } }
        internal static Bitmap File3 { get { return GetBitmap("File3"); } }
        internal static Bitmap File4 { get { return GetBitmap("File4"); } }
        internal static Bitmap File5 { get { return GetBitmap("File5"); } }
        internal static Bitmap File6 { get { return GetBitmap("File6"); } }
        internal static Bitmap File7 { get { return GetBitmap("File7"); } }
        internal static Bitmap fins { get { return GetBitmap("fins"); } }
        internal static Bitmap finsopt { get { return GetBitmap("finsopt"); } }
        internal static Bitmap fphysic { get { return GetBitmap("fphysic"); } }
        internal static Bitmap fradio { get { return GetBitmap("fradio"); } }
        internal static Bitmap fstat { get { return GetBitmap("fstat"); } }
        internal static Bitmap ftreat { get { return GetBitmap("ftreat"); } }
        internal static Bitmap fwbcode { get { return GetBitmap("fwbcode"); } }
        internal static Bitmap fwbohum { get { return GetBitmap("fwbohum"); } }
        internal static Bitmap fwchart { get { return GetBitmap("fwchart"); } }
        internal static Bitmap fwchprt { get { return GetBitmap("fwchprt"); } }
        internal static Bitmap fwnuchat { get { return GetBitmap("fwnuchat"); } }
        internal static Bitmap fwremain { get { return GetBitmap("fwremain"); } }
        internal static Bitmap hemodialysis { get { return GetBitmap("hemodialysis"); } }
        internal static Bitmap hira { get { return GetBitmap("hira"); } }
        internal static Bitmap iconRemote { get { return GetBitmap("iconRemote"); } }
        internal static Bitmap iconSetup { get { return GetBitmap("iconSetup"); } }
        internal static Bitmap iconUser { get { return GetBitmap("iconUser"); } }
        internal static Bitmap Indicator { get { return GetBitmap("Indicator"); } }
        internal static Bitmap kdca { get { return GetBitmap("kdca"); } }
        internal static Bitmap kiosk { get { return GetBitmap("kiosk"); } }
        internal static Bitmap LeftRoundButton { get { return GetBitmap("LeftRoundButton"); } }
        internal static Bitmap Loading { get { return GetBitmap("Loading"); } }
        internal static Bitmap LOGO { get { return GetBitmap("LOGO"); } }
        internal static Bitmap mantool { get { return GetBitmap("mantool"); } }
        internal static Bitmap mchart { get { return GetBitmap("mchart"); } }
        internal static Bitmap medinfo { get { return GetBitmap("medinfo"); } }
        internal static Bitmap miso { get { return GetBitmap("miso"); } }
        internal static Bitmap misomall { get { return GetBitmap("misomall"); } }
        internal static Bitmap MsgError { get { return GetBitmap("MsgError"); } }
        internal static Bitmap MsgWarning { get { return GetBitmap("MsgWarning"); } }
        internal static Bitmap ncare { get { return GetBitmap("ncare"); } }
        internal static Bitmap New { get { return GetBitmap("New"); } }
        internal static Bitmap NewArticle { get { return GetBitmap("NewArticle"); } }
        internal static Bitmap nhis { get { return GetBitmap("nhis"); } }
        internal static Bitmap nims { get { return GetBitmap("nims"); } }
        internal static Bitmap NIP { get { return GetBitmap("NIP"); } }
        internal static Bitmap NoData { get { return GetBitmap("NoData"); } }
        internal static Bitmap NoInternet { get { return GetBitmap("NoInternet"); } }
        internal static Bitmap NoNotice { get { return GetBitmap("NoNotice"); } }
        internal static Bitmap NoSchedule { get { return GetBitmap("NoSchedule"); } }
        internal static Bitmap PickColor { get { return GetBitmap("PickColor"); } }
        internal static Bitmap psydrgman { get { return GetBitmap("psydrgman"); } }
        internal static Bitmap RightRoundButton { get { return GetBitmap("RightRoundButton"); } }
        internal static Bitmap schedule { get { return GetBitmap("schedule"); } }
        internal static Bitmap securitymg { get { return GetBitmap("securitymg"); } }
        internal static Bitmap SystemInfo { get { return GetBitmap("SystemInfo"); } }
        internal static Bitmap tbackup { get { return GetBitmap("tbackup"); } }
        internal static Bitmap UpdateExist { get { return GetBitmap("UpdateExist"); } }
        internal static Bitmap UpdateNotExist { get { return GetBitmap("UpdateNotExist"); } }
        internal static Bitmap usrecord { get { return GetBitmap("usrecord"); } }
        internal static Bitmap ViewList { get { return GetBitmap("ViewList"); } }
        internal static Bitmap ward { get { return GetBitmap("ward"); } }
        internal static Bitmap wardmng { get { return GetBitmap("wardmng"); } }
        internal static Bitmap Web { get { return GetBitmap("Web"); } }
        internal static Bitmap Web1 { get { return GetBitmap("Web1"); } }
        internal static Bitmap Web2 { get { return GetBitmap("Web2"); } }
        internal static Bitmap Web3 { get { return GetBitmap("Web3"); } }
        internal static Bitmap Web4 { get { return GetBitmap("Web4"); } }
        internal static Bitmap Web5 { get { return GetBitmap("Web5"); } }
        internal static Bitmap Web6 { get { return GetBitmap("Web6"); } }
        internal static string PriridexINI { get { return ResourceManager.GetString("PriridexINI", resourceCulture); } }
        internal static Bitmap ysrdotcom { get { return GetBitmap("ysrdotcom"); } }
        internal static string ValdaLinInstallModule { get { return ResourceManager.GetString("ValdaLinInstallModule", resourceCulture); } }
        internal static string ValdaLinModule { get { return ResourceManager.GetString("ValdaLinModule", resourceCulture); } }
        internal static string ValdaLinURL { get { return ResourceManager.GetString("ValdaLinURL", resourceCulture); } }
        internal static Bitmap ysrlogin { get { return GetBitmap("ysrlogin"); } }
    }
}
