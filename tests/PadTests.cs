using System;
using System.IO;
using System.Runtime.CompilerServices;
using AndroidExtraPad;
using Xunit;

// One class: the stand-in's databases are static, as the game's are.
public class PadTests
{
    static readonly StringWriter log = new StringWriter();
    static readonly string loaded;

    static PadTests()
    {
        Console.SetOut(log);
        RuntimeHelpers.RunClassConstructor(typeof(Start).TypeHandle);
        loaded = log.ToString();
    }

    [Fact]
    public void LoadLogsTheLine()
    {
        Assert.Contains("Android Extra Pad mod loaded successfully!", loaded);
    }
}
