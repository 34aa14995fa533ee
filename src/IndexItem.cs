/*
 * Unity component that holds two integers, an item index and an item id.
 */
using UnityEngine;

public class IndexItem : MonoBehaviour
{
	public int indexItem;
    public int idItem;

}
