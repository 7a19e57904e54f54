/*
 * A pickable item in the scene. A trigger collider notices the player (tag Player or Hero), and
 * the Use input picks the item up. Start adds a shine effect, makes sure the Inventory singleton
 * exists and subscribes GetItem to InputManager.onUse; OnDisable unsubscribes. Picking up runs the
 * optional level event, hands the object to the player's AutoMovement for placement and adds the
 * item data to the inventory.
 */
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ItemBehaviour : MonoBehaviour
{
    [SerializeField, Header("Hold cursor above field to get tooltip"), Tooltip("Name is a key for real name and description. It necessary for localisation. For example(item1)")] private ItemDTO itemDto;
    [SerializeField, Tooltip("Vertical position of item: top - above player, mid - chest, bot - on floor")] private ItemPosition itemPosition;
    [SerializeField, Tooltip("Number of event, that started when item will be picked up. Need for start dialogue, for example.")] private int pickUpEventNum;

    private bool playerIsNearEnough;
    private AutoMovement autoMovement;
    private bool wasPicked;
    private ManagerLvlBase sceneManager;

    public enum ItemPosition
    {
        Top, Mid, Bot
    }

    void Start()
    {
        SetUpEffects();
        // Must be a trigger for OnTriggerEnter and OnTriggerExit to fire.
        GetComponent<Collider>().isTrigger = true;
        sceneManager = FindObjectOfType<ManagerLvlBase>();
        Singleton<Inventory>.CreateInstance();
        InputManager.onUse += GetItem;
    }

    private void OnDisable()
    {
        InputManager.onUse -= GetItem;
    }

    private void SetUpEffects()
    {
        _2dxFX_Shiny_Reflect effect = gameObject.AddComponent<_2dxFX_Shiny_Reflect>();

        effect.AnimationSpeedReduction = 2f;
        effect.LightSize = 1f;
        effect.Intensity = 0.1f;
        effect.LightBump = 0.5f;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("Hero"))
        {
            playerIsNearEnough = true;
            autoMovement = other.GetComponent<AutoMovement>();
            // The pickup hint dialog appears only while the inventory is empty, which means only
            // before the first item is taken.
            if (Singleton<Inventory>.Instance.GetItems().Count == 0)
            {
                StartCoroutine(FindObjectOfType<ManagerLvlBase>().GetManagerTools().ShowDialog(-1, new string[]{"PickUp"}, 0.1f, 0.4f));
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("Hero"))
        {
            playerIsNearEnough = false;
        }
    }

    public void GetItem()
    {
        // onUse is static, so every item in the scene receives each Use press. These guards ensure
        // that only a nearby, still unpicked item reacts.
        if(!playerIsNearEnough || wasPicked)
        {
            return;
        }
        // Zero means the item starts no event.
        if(pickUpEventNum != 0)
        {
            sceneManager.EventAdd(pickUpEventNum);
        }
        // Set before the pickup runs so a repeated press cannot add the item twice.
        wasPicked = true;
        autoMovement.PickUpItem(itemPosition, gameObject);
        Singleton<Inventory>.Instance.AddItem(itemDto);
    }
}
