public partial class StressTestStepType {}
