/*
 * Holds one group's id and name, mapped from GROUPITEM rows.
 */
namespace ValdaLin.Data
{
    public class GroupInfoData
    {
        public int groupID { get; set; }
        public string groupName { get; set; }
    }
}
