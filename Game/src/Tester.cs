/*
 * Debug helper component that destroys itself in Start. While it exists, LateUpdate has a keyboard
 * shortcut that calls AttackManager.Hit with the first enemy and the current hero. Its other
 * handlers are empty.
 */
using UnityEngine;

public class Tester : CachedMonoBehaviour
{
    private ProtoStorageData    currentPlayer;
    private UISprite            sprite;


    public UISprite Sprite
    {
        get
        {
            // The UISprite is looked up once and cached.
            return this.sprite ?? (this.sprite = GetComponent<UISprite>());
        }
    }

    private void Update()
    {
    }

    private void Start()
    {
        // Unity defers Destroy until after the current update loop, so the component leaves the
        // object within its first frame.
        Destroy(this);
    }

    private void LateUpdate()
    {
        if (Input.GetKey(KeyCode.LeftCommand) && Input.GetKey(KeyCode.D))
        {
            // Both managers must exist and EnemiesInGame must hold at least one enemy, since index
            // 0 is read.
            if (HeroManager.DoesInstanceExist() && EnemyManager.DoesInstanceExist())
            {
                Hero hero = HeroManager.CurrentHero;
                Enemy e   = EnemyManager.Instance.EnemiesInGame[0];
                // The amount is 1.1 times the hero's MaxHealth, so 110 for a hero with 100.
                AttackManager.Instance.Hit(e, hero, DamageTypeEnum.Physics, 1.1f * hero.MaxHealth);
            }
        }
    }

    private void OnGUI()
    {
    }

    private void Began(object sender, TouchManagerEventArgs e)
    {
    }

    private void End(object sender, TouchManagerEventArgs e)
    {
    }

    private void Tap(object sender, TouchManagerEventArgs e)
    {
    }

    private void OnDrawGizmos()
    {
    }

    private void OnSelect(bool isSelect)
    {
    }

    private void OnClick()
    {
    }

    private void TouchPoint(Vector3 point)
    {
    }

    private void OnDestroy()
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
    }

    private void OnCollisionExit(Collision collision)
    {
    }

    private void OnTriggerEnter(Collider other)
    {
    }

    private void OnTriggerExit(Collider other)
    {
    }
}
