public partial class Window_CrossShop {}
