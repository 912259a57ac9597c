/*
 * Singleton registry for the IApp that App's constructor passes to Initialize; Application stays
 * null until then, and a later call replaces it.
 */
namespace SplInter
{
    public class AppManager
    {
        private IApp application = null;

        static readonly AppManager instance = new AppManager();

        static AppManager()
        {
        }

        AppManager()
        {
        }

        public static AppManager Instance
        {
            get
            {
                return instance;
            }
        }

        public IApp Application
        {
            get
            {
                return application;
            }
        }

        public void Initialize(IApp app)
        {
            application = app;
        }
    }
}
