/*
 * Schedule entry for a Cno holding Sno, patient name and Pregi, memo, check flag, room, phone and
 * cancel reason; Stime is an untyped object.
 */
namespace NorveTix.Model;

public class Sched
{
    public int Sno { get; set; }

    public string Cno { get; set; } = null!;

    public string Patient { get; set; } = null!;

    public string? Pregi { get; set; }

    public string Smemo { get; set; } = null!;

    public int Scheck { get; set; }

    public string? Jinryosil { get; set; }

    public string Stel { get; set; } = null!;

    public string Cancelreason { get; set; } = null!;

    public object? Stime { get; set; }
}
