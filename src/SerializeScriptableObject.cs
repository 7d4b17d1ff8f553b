/*
 * On Awake, passes the inspector-assigned serialized set to Deserializer.Deserialize.
 */
using UnityEngine;

public class SerializeScriptableObject : MonoBehaviour
{
    [SerializeField]
    private SerializableSet set;



    void Awake()
    {
        Deserializer.Deserialize(set);
    }
}
