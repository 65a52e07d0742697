/*
 * One memory-game item: it detects its own clicks by testing the mouse world position against its
 * sprite bounds, asks the manager whether the click is right, and offers a move tween and an
 * endless pulse.
 */
using UnityEngine;
using DG.Tweening;

public class ItemScript : MonoBehaviour
{
    private int itemID;
    private SpriteRenderer spriteRdr;

    public bool isClicked;
    public bool isDisabled;
    public MemoryGameScript manager;

    public int ItemID { get => itemID; set => itemID = value; }

    // Start is called before the first frame update
    void Start()
    {
        spriteRdr = GetComponent<SpriteRenderer>();
    }

    public void TweenTo(Vector3 pos, float moveTime, float delayTime)
    {
        transform.DOMove(pos, moveTime).SetDelay(delayTime).SetEase(Ease.OutBack).Play();
    }

    public void TweenYoyo()
    {
        transform.DOScale(1.2f, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).Play();
    }

    // Update is called once per frame
    void Update()
    {
        // isClicked doubles as a lock: while true clicks are ignored, and it is set only when the
        // manager accepts the click.
        if(!isClicked && Input.GetMouseButtonDown(0))
        {
            Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousepos.z = transform.position.z;
            if(spriteRdr.bounds.Contains(mousepos))
            {
                Debug.Log("Item Clicked");
                if(manager.OnItemClicked(this))
                {                    
                    isClicked = true;
                }
            }
        }
    }
}
