/*
 * A floating label that follows the last displayed unit. Each frame it projects a point four units
 * above the unit into screen space and adds a vertical bob. DisplayUnit activates it and fills in
 * the name and damage. HideUnit only deactivates it and keeps the unit for Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitPanel : MonoBehaviour
{
  //Actual UI stuff
  public Text NameText;
  public Text Damage;

  UnitMain lastShownUnit;

  private Vector3 currentPosition;
  private float bobAmount = 0;
  private float bobSpeed = 6;
  private float bobCap = 5;
  private bool bobbingUp = true;
  void Update()
  {
    UpdatePosition();
  }

  private void UpdatePosition()
  {
    if (lastShownUnit != null)
    {
      Vector3 baseWorldPos = lastShownUnit.gameObject.transform.position + new Vector3(0, 4, 0);
      currentPosition = Camera.main.WorldToScreenPoint(baseWorldPos);
    }
    // Also runs with no unit. The label then bobs around its last projected position, which is the
    // screen origin before any unit is shown.
    Bob();
  }

  private void Bob()
  {
    if (bobbingUp)
    {
      // bobAmount ramps between 0 and just past bobCap at bobSpeed per second, so one up-down
      // cycle takes about 2 × 5/6 ≈ 1.7 s.
      bobAmount += bobSpeed * Time.deltaTime;
      if (bobAmount > bobCap)
      {
        bobbingUp = false;
      }
    }
    else
    {
      bobAmount -= bobSpeed * Time.deltaTime;
      if (bobAmount < 0)
      {
        bobbingUp = true;
      }
    }

    transform.position = currentPosition + new Vector3(0, bobAmount, 0);
  }

  public void DisplayUnit(UnitMain unit)
  {
    gameObject.SetActive(true);

    lastShownUnit = unit;
    NameText.text = unit.GetName().ToUpper();
    Damage.text = unit.unitModel.Damage.ToString();

    // Positions the label at once, so it does not appear at its old spot for a frame.
    UpdatePosition();
  }

  public void HideUnit()
  {
    gameObject.SetActive(false);
  }

  public void Refresh()
  {
    if (lastShownUnit != null && this.gameObject.activeInHierarchy)
    {
      DisplayUnit(lastShownUnit);
    }
  }
}
