/*
 * Component holding only a serialized menu button reference, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoManager : MonoBehaviour
{
    [SerializeField] private Button BackMenuButton = null;
}
