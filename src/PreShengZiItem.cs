using UnityEngine;

/// <summary>
/// Rope piece, deleted as soon as its trigger touches a floor. Any other type is ignored.
/// </summary>
public class PreShengZiItem : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void OnTriggerEnter2D(Collider2D collider2D)
    {
        PreZuJianItem zuJianItem = collider2D.gameObject.GetComponent<PreZuJianItem>();
        if (!zuJianItem) return;
        if (zuJianItem.zuJianType != enZuJianType.DiBan)
        {
            return;
        }
        // Deletes this rope itself, not the floor it touched.
        GameManager.gameManagerInsta.gamePanel.DeleteZuJian(gameObject);
    }

}
