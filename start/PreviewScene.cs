using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The attack preview's scene, "PreivewSpreadAttack", loaded beside the menu: PreivewSpreadAttack
/// with a preview a kind, in enum order. Nothing is flown: a preview is a blank object.
/// </summary>
public static class PreviewScene
{
    public static void Register()
    {
        SceneManager.Register("PreivewSpreadAttack", Build);
    }

    static void Build()
    {
        GameObject go = new GameObject("PreivewSpreadAttack");
        go.SetActive(false);
        PreivewSpreadAttack preview = go.AddComponent<PreivewSpreadAttack>();
        preview.previewAircrafts = Previews(typeof(AircraftKind));
        preview.previewWingmans = Previews(typeof(WingmanKind));
        go.SetActive(true);
    }

    static GameObject[] Previews(Type kinds)
    {
        return Enum.GetNames(kinds).Select(name => PlayerLoop.CreatePrefab("Preview" + name)).ToArray();
    }
}
