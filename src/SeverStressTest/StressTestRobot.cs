/*
 * Drives one load-test client through a shared list of step types, each naming a client-to-server
 * request. The robot builds each request through its own MessageBridge. NextStep moves the index
 * forward one at a time until the repeat start index, then cycles through the tail of the list
 * forever. GetC2S_Packet turns a step into a packet, filling in the robot's name, passport token
 * or player uid.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeverStressTest
{
	public class StressTestRobot
	{
		public string RobotName;
		public MessageBridge mMessageBridge;
		public Dictionary<int, int> MessageDict = new Dictionary<int, int>();
		public List<StressTestStepType> StepList;
		public int CurStepIndex;//当前所在步骤
		/// <summary>
		/// Read by the PassportVerify and LoginFormPassport steps, so it must be set before they
		/// run.
		/// </summary>
		public string PassportToken;

		/// <summary>
		/// Read by the EnterGame step.
		/// </summary>
		public int PlayerUid; //玩家uid
		//步骤重复多少次后，结束测试
		public int Repeat;

		public StressTestRobot(string robotName)
		{
			RobotName = robotName;
			mMessageBridge = new MessageBridge();
			// Assigns a reference to the shared constant list, so every robot walks the same list
			// object.
			StepList = StressTestConst.StepList;
			
			StepList = StressTestConst.StepList;
			CurStepIndex = 0; 
		}

		public StressTestStepType GetCurStep()
		{
			// Throws if CurStepIndex is outside StepList.
			StressTestStepType tye = StepList[CurStepIndex];
			return tye;
		}
		
		public void NextStep()
		{
			// Example with RepeatStepStartIndex 3 and 6 steps: index 2 goes to 3, index 4 goes to
			// 3 + Repeat(2, 3) = 5, and index 5 wraps to 3 + Repeat(3, 3) = 3.
			if (CurStepIndex < StressTestConst.RepeatStepStartIndex)
			{
				CurStepIndex ++;
			}
			else
			{
				//增加完发现超过总数量，要移动到从重复循环的第一个位置开始
				int tmp = StressTestConst.RepeatStepStartIndex + (int)Mathf.Repeat((CurStepIndex+1)- StressTestConst.RepeatStepStartIndex, StepList.Count - StressTestConst.RepeatStepStartIndex);
				CurStepIndex = tmp;
			}
		}

		/// <summary>
		/// Returns null for any step type not handled below.
		/// </summary>
		public static IPacket GetC2S_Packet(StressTestStepType ty, StressTestRobot robot)
		{
			switch (ty)
			{
				case StressTestStepType.PassportLogin:
					return robot.mMessageBridge.C2S_PassportLogin(robot.RobotName.ToString(), StressTestConst.Password);
				case StressTestStepType.PassportRegister:
					return robot.mMessageBridge.C2S_RegisterPassport(robot.RobotName.ToString(), StressTestConst.Password,
						PlatformType.Android, "TapTap");
				case StressTestStepType.PassportVerify:
					return robot.mMessageBridge.C2S_PassportVerity(robot.PassportToken);
				case StressTestStepType.LoginFormPassport:
					return robot.mMessageBridge.C2S_LoginFormPassport(robot.PassportToken, false);
				case StressTestStepType.Login:
					return robot.mMessageBridge.C2S_Login(robot.RobotName.ToString(),StressTestConst.Password, false);
				case StressTestStepType.BuyProduct:
					return robot.mMessageBridge.C2S_BuyProduct(StressTestConst.BuyItemId, 1308000010, 1);
				case StressTestStepType.EnterPVE:
					return robot.mMessageBridge.C2S_EnterPVE(BattleType.My_Auto_Battle, 1201000001, PVESceneType.NpcToNpc, 0);
				case StressTestStepType.StartTravel:
					return robot.mMessageBridge.C2S_StartTravel(1001000100);
				case StressTestStepType.StartZazen:
					return robot.mMessageBridge.C2S_ZazenStart(0);
				case StressTestStepType.Chat:
					// Adds the current timestamp so repeated chat messages differ.
					string msg = string.Format("{0}在{1}时说了一段话", robot.RobotName, AppTimer.CurTimeStampMsSecond.ToInt_1000().ToString());
					return robot.mMessageBridge.C2S_SendPublicChat(msg, ChannelType.World, true);
				case StressTestStepType.CreateRole:
					return robot.mMessageBridge.C2S_CreateRole(Hero.Sex.Male);
				case StressTestStepType.EnterGame:
					return robot.mMessageBridge.C2S_EnterGame(robot.PlayerUid);
				case StressTestStepType.PullInfoServerTest:
					return robot.mMessageBridge.C2S_PullInfo(PullInfoType.ServerTest, 1111);
				case StressTestStepType.FinishZazen:
					return robot.mMessageBridge.C2S_ZazenFinish();
			}
			return null;
			
		}
	}
}
