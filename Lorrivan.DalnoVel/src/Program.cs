namespace Lorrivan.DalnoVel
{
    /// <summary>
    /// scp.exe: runs DalnoVel on the definition named by the first argument.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            new Lorrivan.DalnoVel.Main().Execute(args);
        }
    }
}
