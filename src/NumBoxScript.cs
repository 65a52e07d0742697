using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A box of the swap game: it belongs at originalPos, stands at currentPos, and hands its taps to
/// the game manager, which decides whether a tap is taken.
/// </summary>
public class NumBoxScript : MonoBehaviour
{
    public int originalPos;
    public int currentPos;
    public SwapGameManager gameManager;

    [SerializeField] private Text numText;
    private int value;
    private bool isClicked;
    private SpriteRenderer spriteRdr;

    // Start is called before the first frame update
    void Start()
    {
        spriteRdr = GetComponent<SpriteRenderer>();
    }

    public void SetValue(int num)
    {
        value = num;
        ShowValue();
    }

    public void ShowValue()
    {
        numText.text = value.ToString();
    }

    public void HideValue()
    {
        numText.text = string.Empty;
    }

    /// <summary>
    /// Hides the number and takes taps again once a swap is done.
    /// </summary>
    public void HideAndReset()
    {
        HideValue();
        isClicked = false;
    }

    // Update is called once per frame
    void Update()
    {
        // isClicked locks the box from the taken tap until the swap is done.
        if(!isClicked && Input.GetMouseButtonDown(0))
        {
            Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousepos.z = transform.position.z;
            if(spriteRdr.bounds.Contains(mousepos))
            {
                Debug.Log("Box Clicked");
                if(gameManager.OnNumBoxClicked(this))
                {
                    isClicked = true;
                    ShowValue();
                }
            }
        }
    }
}
