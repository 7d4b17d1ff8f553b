/*
 * Spawns the preview model for an aircraft or wingman chosen through static fields, which must be
 * set before this object's Awake runs. The kind is cast to an index into its prefab array, and the
 * clone is parented here and placed at the world origin; the Device choice spawns nothing.
 */
using UnityEngine;

public partial class PreivewSpreadAttack : MonoBehaviour
{
    public enum TypePreview
    {
        Aircraft,
        Wingman,
        Device,
    }

    public static AircraftKind aircraftKind;
    public static WingmanKind wingmanKind;
    public static DeviceKind deviceKind;
    public static TypePreview typePreview;

    public GameObject[] previewAircrafts;
    public GameObject[] previewWingmans;

    private void Awake()
    {
        switch (typePreview)
        {
            case TypePreview.Aircraft:
                GameObject cloneAircraft = Instantiate(previewAircrafts[(int) aircraftKind]);
                cloneAircraft.transform.SetParent(transform);
                cloneAircraft.transform.position = Vector3.zero;
                break;
            case TypePreview.Wingman:
                GameObject cloneWingman = Instantiate(previewWingmans[(int) wingmanKind]);
                cloneWingman.transform.SetParent(transform);
                cloneWingman.transform.position = Vector3.zero;
                break;
            case TypePreview.Device:
                break;
        }
    }
}
