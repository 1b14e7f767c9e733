/*
 * Empty component that runs in edit mode and defines no behaviour.
 */
using UnityEngine;
using PathologicalGames;

[ExecuteInEditMode]
public class AddItemPool : MonoBehaviour
{
}
