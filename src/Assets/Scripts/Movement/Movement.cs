// testManager.cs imports this namespace, where the players' behaviours belong.
namespace Assets.Scripts.Movement
{
}
