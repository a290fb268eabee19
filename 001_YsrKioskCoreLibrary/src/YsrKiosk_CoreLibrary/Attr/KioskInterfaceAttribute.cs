/*
 * Defines an attribute that carries one checkAuth flag, which is false unless the constructor is
 * given true.
 */
namespace EldeVia.Attr
{
    public class KioskInterfaceAttribute : System.Attribute
    {
        public bool checkAuth { get; set; }

        public KioskInterfaceAttribute(bool checkAuth = false)
        {
            this.checkAuth = checkAuth;
        }
    }
}
