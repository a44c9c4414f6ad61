using System.Collections.Generic;

namespace SeverStressTest
{
	/// <summary>
	/// The robots' script: the steps from a new passport into the game, then the steps repeated
	/// from RepeatStepStartIndex on, and the values their requests carry.
	/// </summary>
	public static class StressTestConst
	{
		public static readonly List<StressTestStepType> StepList = new List<StressTestStepType>
		{
			StressTestStepType.PassportRegister,
			StressTestStepType.PassportLogin,
			StressTestStepType.PassportVerify,
			StressTestStepType.LoginFormPassport,
			StressTestStepType.CreateRole,
			StressTestStepType.EnterGame,
			StressTestStepType.StartZazen,
			StressTestStepType.StartTravel,
			StressTestStepType.EnterPVE,
			StressTestStepType.BuyProduct,
			StressTestStepType.Chat,
			StressTestStepType.PullInfoServerTest,
			StressTestStepType.FinishZazen,
		};

		/// <summary>The first step after EnterGame.</summary>
		public const int RepeatStepStartIndex = 6;

		/// <summary>Every robot's passport password (its account is its name).</summary>
		public const string Password = "robot123";

		/// <summary>The commodity the robots buy (Commodity table).</summary>
		public const int BuyItemId = 1;
	}
}
