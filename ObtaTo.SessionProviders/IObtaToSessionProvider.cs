namespace ObtaTo.SessionProviders
{
    /// <summary>
    /// What Application_End calls on the configured store, outside any request.
    /// </summary>
    public interface IObtaToSessionProvider
    {
        void DeleteExpiredSessions();
    }
}
