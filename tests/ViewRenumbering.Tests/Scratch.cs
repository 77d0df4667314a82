using System;
using Xunit;
using Xunit.Abstractions;
namespace ViewRenumbering.Tests
{
    public class Scratch
    {
        private readonly ITestOutputHelper o;
        public Scratch(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Show()
        {
            var a = new StartedAddIn();
            foreach (var (cmd, sel) in new (string, int[])[] { ("unitTest", new int[0]), ("demoAnnoTest", new[]{1300001}), ("demoAnnoTest", new int[0]), ("updateDetailNumber", new int[0]), ("updateDetailNumber", new[]{1104037}), ("updateDetailNumber", new[]{1102849}), ("updateAllDetailNumbers", new int[0]), ("updateAllDetailNumbers", new[]{1102932}), ("about", new int[0]) })
            {
                try { var r = a.Run(cmd, sel); o.WriteLine($"### {cmd}: {r.result}\n{r.output}"); }
                catch (Exception e) { o.WriteLine($"### {cmd} threw {e.GetType()}: {e.Message}"); }
            }
        }
    }
}
