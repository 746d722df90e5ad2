// The "Login" scene: only the login screen.
using UnityEngine;
using static Compose;

static partial class Scenes
{
    public static void Login()
    {
        GameObject canvas = Obj("LoginCanvas", null);
        Add<LoginHendler>("Login", canvas);
        FillAll(canvas);
    }
}
