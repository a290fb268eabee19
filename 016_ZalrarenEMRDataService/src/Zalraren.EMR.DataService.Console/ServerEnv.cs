namespace Zalraren
{
    public enum ServerEnv
    {
        Prod = 0,
        Stage = 1,
        Test = 2,
        RC = 3,
        Dummy = 4,
    }
}
