public partial class Window_CrossSolo {}
