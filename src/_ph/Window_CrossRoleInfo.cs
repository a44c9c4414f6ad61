public partial class Window_CrossRoleInfo {}
