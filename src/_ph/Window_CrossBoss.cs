public partial class Window_CrossBoss {}
