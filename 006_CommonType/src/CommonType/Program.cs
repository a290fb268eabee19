using AlromexKiosk_Manager_Common.CommonType;

namespace AlromexKiosk_Manager_Common.CommonType;

public class Program
{
    /// <summary>
    /// 한글명
    /// </summary>
    public string KoreanName { get; set; }
    /// <summary>
    /// 영문명
    /// </summary>
    public string EnglishName { get; set; }
}

public class Age
{
    public int Years { get; set; }
    public int Months { get; set; }
    public int Days { get; set; }
}

public class Query
{
    public DbProviderTypes DbProviderTypes { get; set; } = DbProviderTypes.Sybase;// 설정파일 선언 되어있지 않을경우 빠진 변수 Sybase로 걷어오게 구현이 되어있음...
    public string ChangeSchema { get; set; }
    public string FillTable { get; set; }
}
