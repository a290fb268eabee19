namespace NorveTix.Model;

/// <summary>
/// 테이블 칼럼 정보 모델
/// </summary>
public class SysColumn
{
    /// <summary>
    /// 테이블 소유자
    /// </summary>
    public string creator { get; set; } = null!;

    /// <summary>
    /// 테이블 id (실제 DB 내부에서만 사용되는 고유 번호) -> 테이블 id & 칼럼 id 조합으로 칼럼의 식별자로 사용
    /// </summary>
    public ulong id { get; set; }
    
    /// <summary>
    /// 컬럼명
    /// </summary>
    public string? cname { get; set; }
    public int number { get; set; }
    
    /// <summary>
    /// 테이블 명
    /// </summary>
    public string tname { get; set; } = null!;
    
    /// <summary>
    /// 칼럼 id (실제 DB 내부에서만 사용되는 고유 번호) -> 구 버전의 칼럼 길이
    /// </summary>
    public long colid { get; set; }
    
    /// <summary>
    /// 칼럼 타입 명
    /// </summary>
    public string coltype { get; set; } = null!;
    
    /// <summary>
    /// 칼럼 상태
    /// </summary>
    public int status { get; set; }
    
    /// <summary>
    /// NULL 여부 표시
    /// </summary>
    public string? nulls { get; set; }
    
    /// <summary>
    /// 칼럼 타입 ID (실제 DB 내부에서만 사용되는 고유 번호)
    /// </summary>
    public int type { get; set; }
    
    /// <summary>
    /// 칼럼 길이
    /// </summary>
    public int length { get; set; }
    
    /// <summary>
    /// Row 내에서 칼럼의 시작 Offset 값
    /// </summary>
    public int offset { get; set; }
    public int syslength { get; set; }

    /// <summary>
    /// Primary KEY 여부 표시 
    /// </summary>
    public string? in_primary_key { get; set; }
    public int? usertype { get; set; }
    public int cdefault { get; set; }
    
    /// <summary>
    /// 칼럼의 순서 (Select시 칼럼의 순서 지정) -> Multiplication result is too large
    /// </summary>
    public uint colno { get; set; }
    public int domain { get; set; }
    public string? default_value { get; set; }
    public string? column_kind { get; set; }
    public string? name { get; set; }

    public string? printfmt { get; set; }
    public string? remarks { get; set; }
    public int prec { get; set; }
    public int scale { get; set; }
}
