public partial class Window_CrossChildKnockout {}
