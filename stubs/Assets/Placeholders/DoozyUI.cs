// Placeholder for DoozyUI (namespace DoozyUI): the game's scripts only name the namespace in a
// using line, so one empty type keeps it in existence.
namespace DoozyUI
{
    public static class UIManager
    {
    }
}
