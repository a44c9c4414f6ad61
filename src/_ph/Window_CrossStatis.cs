public partial class Window_CrossStatis {}
