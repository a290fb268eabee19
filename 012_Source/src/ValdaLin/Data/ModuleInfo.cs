/*
 * Data holders for shortcut modules. ModuleInfo has four public properties. It keeps selection,
 * bitmap, resource name, parameter, bounds, availability, the custom flag and status in protected
 * fields that are reached only through Get/Set methods. ModuleLibInfo, InstallModuleInfo and
 * ModuleExpandInfo are plain property bags with no behaviour.
 */
using System.Drawing;

namespace ValdaLin.Data
{
    /// <summary>
    /// 바로가기 모듈 (Config 에 JSON 으로 저장되는 것은 id, Name, file, url)
    /// </summary>
    public class ModuleInfo
    {
        public int id { get; set; }
        public string Name { get; set; }
        public string file { get; set; }
        public string url { get; set; }

        /// <summary>
        /// These are fields behind methods rather than properties, so a serializer that reads
        /// public properties sees only id, Name, file and url.
        /// </summary>
        protected bool m_selected;
        protected Bitmap m_bitmap;
        protected string m_resourceName;
        protected string m_parameter;
        /// <summary>
        /// Starts at the origin at 48x48. SetWidth and SetHeight change only the size. Bounds()
        /// returns a copy of the struct, so changing the result leaves the module unchanged.
        /// </summary>
        protected RectangleF m_bounds = new RectangleF(0, 0, 48, 48);
        protected bool m_available;
        protected bool m_custom;
        protected int m_status;

        public bool IsSelected() { return m_selected; }
        public void SetSelected(bool v) { m_selected = v; }
        public Bitmap GetBitmap() { return m_bitmap; }
        public void SetBitmap(Bitmap v) { m_bitmap = v; }
        public string GetResourceName() { return m_resourceName; }
        public void SetResourceName(string v) { m_resourceName = v; }
        public string GetParamter() { return m_parameter; }
        public void SetParameter(string v) { m_parameter = v; }
        public RectangleF Bounds() { return m_bounds; }
        public void SetWidth(float v) { m_bounds.Width = v; }
        public void SetHeight(float v) { m_bounds.Height = v; }
        public bool IsAvailable() { return m_available; }
        public void SetAvailable(bool v) { m_available = v; }
        public bool IsCustom() { return m_custom; }
        public void SetCustom(bool v) { m_custom = v; }
        public int GetStatus() { return m_status; }
        public void SetStatus(int v) { m_status = v; }
    }

    /// <summary>
    /// 모듈 라이브러리 (리소스 ValdaLinModule/ValdaLinURL, ValdaLin.minfo)
    /// </summary>
    public class ModuleLibInfo
    {
        /// <summary>
        /// Carries parameter and resource as properties, while ModuleInfo holds the same values
        /// only through SetParameter and SetResourceName.
        /// </summary>
        public int id { get; set; }
        public string Name { get; set; }
        public string file { get; set; }
        public string url { get; set; }
        public string parameter { get; set; }
        public string resource { get; set; }
        public string icon { get; set; }
    }

    /// <summary>
    /// 설치 안내 모듈 (리소스 ValdaLinInstallModule)
    /// </summary>
    public class InstallModuleInfo
    {
        public int id { get; set; }
        public string installFile { get; set; }
        public string caption { get; set; }
        public string message { get; set; }
        public string failCaption { get; set; }
        public string failMsg { get; set; }
    }

    /// <summary>
    /// 외부 리소스의 모듈 확장 (action 1 추가/변경, 2 삭제)
    /// </summary>
    public class ModuleExpandInfo
    {
        public int action { get; set; }
        public int id { get; set; }
        public int index { get; set; }
        public string Name { get; set; }
        public string file { get; set; }
        public string url { get; set; }
        public string parameter { get; set; }
        public string resource { get; set; }
    }
}
