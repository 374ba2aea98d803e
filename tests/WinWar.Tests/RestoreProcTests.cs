/*
 * Checks that callbacks registered with w_SetupRestore run in registration order with the given
 * code and are removed after that run.
 */
using System.Collections.Generic;
using WinWar.Core;
using Xunit;

namespace WinWar.Tests
{
    public class RestoreProcTests
    {
        [Fact]
        public void CallRestoreRunsEachCallbackOnceInOrderThenDropsThem()
        {
            // Callbacks an earlier test's start left are run and dropped first.
            RestoreProc.w_CallRestore(0);
            var calls = new List<string>();
            Assert.True(RestoreProc.w_SetupRestore(code => calls.Add("first " + code)));
            Assert.True(RestoreProc.w_SetupRestore(code => calls.Add("second " + code)));

            RestoreProc.w_CallRestore(3);
            // This second call adds nothing, since the first call dropped both callbacks.
            RestoreProc.w_CallRestore(4);

            Assert.Equal(new[] { "first 3", "second 3" }, calls);
        }
    }
}
