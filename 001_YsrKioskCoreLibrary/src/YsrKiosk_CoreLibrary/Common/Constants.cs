/*
 * Groups fixed values used across the kiosk code: print-document kinds, registry value names,
 * program and assembly names, a command code, shell shutdown commands, registry paths and a map
 * from short keys to assembly names. The nested static classes exist only to namespace these
 * values. Each value is either a const or a static readonly field.
 */
namespace EldeVia.Common
{
    public static class Constants
    {
        public enum PrintManagementDoc
        {
            /// <summary>
            /// Each long alias below has the same number as its short name, so the two names are
            /// equal in comparisons, and a switch cannot have a case label for both.
            /// </summary>
            GuideDoc = 0,
            TonerCheckDoc = 1,
            GuideDocForAccessibility = 2,

            // DeviceController 가 부르는 이름
            GuideDocument = GuideDoc,
            TonerCheckDocument = TonerCheckDoc,
            AccessibilityGuideDocument = GuideDocForAccessibility
        }
        
        public static class Literals
        {
            public static class Registry
            {
                public const string RunVersion = "RunVersion";
                
                public const string Version = "Version";
            }
        }
        
        public static class Programs
        {
            /// <summary>
            /// This is the same "13" that ends both LiveService registry paths below.
            /// </summary>
            public const string LiveServiceItemCode = "13";
         
            public const string AppAssemblyName = "FenbeTix";
            
            public const string LauncherExecutableName = "YsrKiosk_Kiosk_Launcher.exe";
            
            public const string ConfigAssemblyName = "YsrKiosk_Kiosk_Config";
            
            public const string YsrKioskAssemblyName = "RenroNor";
            
            public const string KioskManagerAssemblyName = "CysaLio";
        }
         
        public static class LiveServiceCommand
        {
            /// <summary>
            /// The value 0x0105 is 261 in decimal.
            /// </summary>
            public const ushort GetUpdatableFileList = 0x0105;
        }

        public static class ShellCommand
        {
            /// <summary>
            /// The -t 0 option makes Windows shut down or restart with no delay.
            /// </summary>
            public const string Shutdown = "shutdown -s -t 0";
            public const string Restart = "shutdown -r -t 0";
        }

        public static class Characters
        {
            /// <summary>
            /// This is the NUL character, not a newline.
            /// </summary>
            public const char EndOfLine = '\0';
        }

        public static class Uris
        {
            public static class Registry
            {
                // 64비트 환경에서는 다음 주소에 프로그램 설치 경로가 존재.
                public static readonly string LiveServiceX64YsrServer = @"SOFTWARE\Wow6432Node\NorlaDor\LiveService\Update\13\";
                
                // 32비트 환경에서는 다음 주소에 프로그램 설치 경로가 존재.
                public static readonly string LiveServiceX32YsrServer = @"SOFTWARE\NorlaDor\LiveService\Update\13\";
            }
        }

        public static class APIMatchAssembly
        {
            /// <summary>
            /// These values are literal copies of the Programs constants, so changing one does not
            /// change the other. Lookups use the default case-sensitive comparer, so "app" does not
            /// find "APP". The field is readonly, but callers can still add or remove entries.
            /// </summary>
            public static readonly System.Collections.Generic.Dictionary<string, string> Assemblydict = new System.Collections.Generic.Dictionary<string, string>()
            {
                { "APP", "FenbeTix" },
                { "Config", "YsrKiosk_Kiosk_Config" },
                { "YSR", "RenroNor" },
                { "Manager", "CysaLio" }
            };
        }
    }
}
