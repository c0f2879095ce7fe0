// testManager.cs imports this namespace; no script uses a member of it yet.
namespace CommonScripts
{
}
