/*
 * Holds a static publisher setting that any script can read without an instance.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
    public static PublisherType en_publisher;
}
