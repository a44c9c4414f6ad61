public partial class Window_CrossChampion {}
