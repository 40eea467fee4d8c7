/*
 * Sounds the player train's horn while a pointer is held on this UI object, stopping it on
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HornButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public void OnPointerDown(PointerEventData eventData)
    {
        Game.playerTrainManager.soundManager.soundHorn();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Game.playerTrainManager.soundManager.stopHorn();
    }
}
