namespace EldeVia.Model.Kisok
{
    public class CheckInsertCardResponseDto
    {
        /// <summary>
        /// 카드가 삽입되었는지
        /// </summary>
        public bool InsertCard { get; set; }
    }
}
