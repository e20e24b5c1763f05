/*
 * Exercises two library helpers without a console: the process runner's return codes, captured
 * output and handling of empty or large output, and the colour blend and step helpers against
 * fixed numbers.
 */
using System.Drawing;
using System.Threading.Tasks;
using CreateNamespace;
using fenbeTor.Controls;
using Xunit;

namespace FlashMAX.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void CreatingProcessRunsACommandAndReadsItsOutput()
        {
            string output;
            // A command that starts gives 1 and one that cannot start gives 2; with the reading
            // variant a nonzero exit still gives 1, and the output becomes a message naming the
            // exit code.
            Assert.Equal(1, CreatingProcess.Create_Process("true"));
            Assert.Equal(2, CreatingProcess.Create_Process("no-such-program"));
            Assert.Equal(1, CreatingProcess.Create_Process_Read("echo \"hello world\"", out output));
            Assert.Equal("hello world\n", output);
            Assert.Equal(1, CreatingProcess.Create_Process_Read("sh -c \"exit 3\"", out output));
            Assert.Equal("sh -c \"exit 3\" failed with error code : 3", output);
            // Its input is empty and ends; it may write nothing, or more than the pipe holds.
            Assert.Equal("", ReadWithin20s("cat"));
            Assert.EndsWith("\n49999\n50000\n", ReadWithin20s("seq 1 50000"));
        }

        static string ReadWithin20s(string command)
        {
            string output = null;
            // The read runs on a task so that a hung read fails the test after 20 seconds instead
            // of blocking it.
            Task run = Task.Run(() => Assert.Equal(1, CreatingProcess.Create_Process_Read(command, out output)));
            Assert.True(run.Wait(20000), command + " did not end");
            return output;
        }

        [Fact]
        public void ColorManagerBlendsAndSteps()
        {
            Assert.Equal(150.0, ColorManager.BlendColour(200, 100, 0.5));
            Assert.Equal(255.0, ColorManager.BlendColour(255, 100, 2));
            Assert.Equal(0.0, ColorManager.BlendColour(0, 100, 2));
            Color color = Color.FromArgb(200, 100, 60, 20);
            Assert.Equal(color, ColorManager.StepColor(color, 100));
            Assert.Equal(Color.FromArgb(200, 50, 30, 10), ColorManager.StepColor(color, 50));
            // The expected channels are 100, 60 and 20 each moved halfway toward 255 and
            // truncated, for example 100 + 155 / 2 = 177.5, giving 177.
            Assert.Equal(Color.FromArgb(200, 177, 157, 137), ColorManager.StepColor(color, 150));
        }
    }
}
