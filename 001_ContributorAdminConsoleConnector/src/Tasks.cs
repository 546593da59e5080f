namespace ContributorAdminConsoleConnector.Tasks
{
}
