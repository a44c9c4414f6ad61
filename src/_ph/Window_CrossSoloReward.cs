public partial class Window_CrossSoloReward {}
