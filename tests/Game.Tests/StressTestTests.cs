using System.Collections.Generic;
using System.IO;
using GameServer;
using SeverStressTest;
using Xunit;

/// <summary>
/// The stress-test robots against the server stand-in the game's server list names.
/// </summary>
public class StressTestTests
{
    [Fact]
    public void RobotsGoThroughEveryStepForTheirRoundsAndFinish()
    {
        using (var game = new GameSession())
        {
            var output = new StringWriter();
            List<StressTestRobot> robots = StressTestRunner.Run(2, 2, output);
            string text = output.ToString();
            foreach (StressTestRobot robot in robots)
            {
                // Each robot logs in with the account key "passport:" plus its name, so its role
                // is found on the server by uid.
                Role role = game.Server.State.AllRoles().Find(r => r.Uid == robot.PlayerUid);
                Assert.Equal("passport:" + robot.RobotName, role.AccountKey);
                Assert.Equal(2, robot.MessageDict[(int)NetCode_S.ZazenFinish]);
                // Two rounds leave two of the bought item, gold spent to 0, and no zazen running
                // (start time 0).
                Assert.Equal(0, role.Gold);
                Assert.Equal(2, role.Items[Commodity.CommodityFetcher.GetCommodityByCopy(StressTestConst.BuyItemId).GoodsIdx]);
                Assert.Equal(0, role.ZazenStartTime);
                Assert.Contains(robot.RobotName + " round 2/2 FinishZazen: ok", text);
                Assert.Contains(robot.RobotName + " finished", text);
            }
            // Each robot has 6 steps done once plus 7 per round: 2 robots × (6 + 2 × 7) = 40 "ok"
            // lines.
            Assert.Equal(2 * (6 + 2 * 7), text.Split(": ok").Length - 1);
            // Carriage returns are dropped so the check holds whatever line ending the writer
            // uses.
            Assert.EndsWith("2 robots finished\n", text.Replace("\r", ""));
        }
    }
}
