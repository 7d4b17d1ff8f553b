using UnityEngine.SceneManagement;

/// <summary>The attack preview's scene, "PreivewSpreadAttack".</summary>
public static class PreviewScene
{
    public static void Register()
    {
    }
}
