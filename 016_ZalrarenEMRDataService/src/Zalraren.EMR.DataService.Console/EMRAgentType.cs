namespace Zalraren
{
    public enum EMRAgentType
    {
        NORLADOR = 0,
        TELTEREN = 1,
        BIT = 2,
    }
}
