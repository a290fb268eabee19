namespace NorveTix.Model;

/// <summary>
/// 접수 키오스크 모델과 종료를 체크하기 위해 사용
/// </summary>
public class ZalraRenJupsuPc
{
    public int ID { get; set; }

    public string? Pcname { get; set; }
    
    public int? Avrwaittime { get; set; }
    
}
