namespace SeverStressTest
{
	/// <summary>
	/// One request a stress-test robot sends (StressTestRobot.GetC2S_Packet builds each).
	/// </summary>
	public enum StressTestStepType
	{
		PassportRegister,
		PassportLogin,
		PassportVerify,
		LoginFormPassport,
		Login,
		CreateRole,
		EnterGame,
		StartZazen,
		StartTravel,
		EnterPVE,
		BuyProduct,
		Chat,
		PullInfoServerTest,
		FinishZazen,
	}
}
