/*
 * Runs one SpeedTester run against loopback and checks that a second TryStart is refused while it
 * runs. Setting the flag that the cancel delegate reads should end the run as aborted. The
 * completion callback captures Running and Last when it fires, so both must already be updated.
 */
using System.Net;
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class SpeedTesterTests
{
    [Fact]
    public async Task OneTestRunsAtATimeAndItsCompletionPublishesTheResult()
    {
        var tester = new SpeedTester();
        var completed = new TaskCompletionSource<(bool Running, TestResult? Last, TestResult Result)>();
        bool cancel = false;
        Assert.True(tester.TryStart(IPAddress.Loopback, 500, 50, () => cancel,
            result => completed.SetResult((tester.Running, tester.Last, result))));
        Assert.True(tester.Running);
        Assert.False(tester.TryStart(IPAddress.Loopback, 500, 50, () => false, _ => { }));

        cancel = true;
        // The ten-second limit keeps a hung run from blocking the suite.
        var (running, last, result) = await completed.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.False(running);
        Assert.Same(result, last);
        Assert.True(result.Aborted);
        Assert.Equal(Messages.LY(), result.Title);
        Assert.Equal(100, tester.Percent);
    }
}
