/*
 * Holds a replication slot's name and whether it is active.
 */
namespace ValdaLin.Data
{
    public class PgSlotData
    {
        public string slot_Name;
        public bool active;
    }
}
