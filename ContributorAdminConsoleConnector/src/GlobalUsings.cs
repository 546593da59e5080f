// CommonTypes is written as a qualifier in files that import only ContributorAdminConsoleConnector.Classes,
// and AuthenticationManager meets System.Net.AuthenticationManager where both namespaces are imported.
global using CommonTypes = ContributorAdminConsoleConnector.Classes.CommonTypes;
global using AuthenticationManager = ContributorAdminConsoleConnector.Managers.AuthenticationManager;
