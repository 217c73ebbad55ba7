// Stands in for the StoreKit (in-app purchase) plug-in's event manager. There is no store here:
// no product list arrives and no purchase ever succeeds.
using UnityEngine;

public class StoreKitManager : MonoBehaviour
{
}
