/*
 * Contract that resolves an int bno from a hospital number, cno, attached year and wno.
 */
namespace CalveRia.Service.Base
{
    public interface IBillService
    {
        int GetBno(string hospitoalno, string cno, int attacedyear, int wno);
    }
}
