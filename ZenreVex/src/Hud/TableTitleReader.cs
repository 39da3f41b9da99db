/*
 * Polls a title getter until the verifier accepts a non-null title or the wait budget runs out,
 * returning the last title read, which may still be unverified or null.
 */
using System;
using System.Threading.Tasks;
using Common;

namespace ZenreVex.Hud
{
  public class TableTitleReader
  {
    public async Task<string> ReadTitleUntilVerifiedAsync(Func<string> getTableTitle, IVerifyTableTitle iVerifyTableTitle, int intervalMs = 50)
    {
      return await Task.Factory.StartNew(() => ReadTitleUntilVerified(getTableTitle, iVerifyTableTitle, intervalMs));
    }


    public string ReadTitleUntilVerified(Func<string> getTableTitle, IVerifyTableTitle iVerifyTableTitle, int intervalMs = 50, int maxWaitTimeMs = 2000)
    {
      string title = getTableTitle();
      int totalWaitTimeMs = 0;

      while (title == null || !iVerifyTableTitle.Verify(title))
      {
        System.Threading.Thread.Sleep(intervalMs);
        totalWaitTimeMs += intervalMs;
        //Must always update after sleep
        title = getTableTitle();

        // Waiting is counted as the sum of intervals, not clock time: with 50 and 2000 the loop
        // stops after 41 sleeps, at 2050.
        if (totalWaitTimeMs > maxWaitTimeMs)
          break;
      }

      return title;
    }
  }
}
