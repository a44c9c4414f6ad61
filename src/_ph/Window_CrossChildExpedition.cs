public partial class Window_CrossChildExpedition {}
