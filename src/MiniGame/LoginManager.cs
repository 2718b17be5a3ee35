namespace MiniGame
{
    /// <summary>
    /// Runs the start-up check once the Main scene is up.
    /// </summary>
    public class LoginManager : Singleton<LoginManager>
    {
        protected LoginManager() { }

        public void FirstCheck()
        {
            Singleton<GameVersionChecker>.Instance.CheckVersion();
        }
    }
}
