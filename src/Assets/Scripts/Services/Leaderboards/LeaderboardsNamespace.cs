// The menu pages import this namespace; nothing in it is used yet.
namespace Assets.Scripts.Services.Leaderboards
{
}
