/*
 * Plain record of one table's metadata: IDs, row count, first and last page numbers, extension
 * page counts, name, type, view definition and remote-object details, with no logic of its own.
 */
namespace TorreLio.Model
{
    public class SysTable
    {
        /// <summary>
        /// TableId, Creator and SrvId are uint, and Count and ObjectId are ulong, so none of them
        /// can hold a negative value; the page fields are signed int.
        /// </summary>
        public uint TableId { get; set; }
        public int FileId { get; set; }
        public ulong Count { get; set; }
        public int FirstPage { get; set; }
        public int LastPage { get; set; }
        public int PrimaryRoot { get; set; }
        public uint Creator { get; set; }
        public int FirstExtPage { get; set; }
        public int LastExtPage { get; set; }
        public int TablePageCount { get; set; }
        public int ExtPageCount { get; set; }
        public ulong ObjectId { get; set; }
        public string TableName { get; set; }
        public string TableType { get; set; }
        public string ViewDef { get; set; }
        public string Remarks { get; set; }
        public string Replicate { get; set; }
        public string ExistingObj { get; set; }
        public string RemoteLocation { get; set; }
        public string RemoteObjType { get; set; }
        public uint SrvId { get; set; }
        public string ServerType { get; set; }
        public int PrimaryHashLimit { get; set; }
        public int PageMapStart { get; set; }
        public string Source { get; set; }
        public string Encrypted { get; set; }
    }
}
