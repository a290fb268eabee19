/*
 * Holds one module catalogue entry, whose rank orders migrated modules.
 */
namespace ValdaLin
{
    public class UBMigModuleInfo
    {
        public int id;
        public string name;
        public string resource;
        public long rank;
    }
}
