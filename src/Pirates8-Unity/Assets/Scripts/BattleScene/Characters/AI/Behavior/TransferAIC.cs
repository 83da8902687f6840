/*
 * An AIController subclass adding one public flag, transferAttcak, that defaults to true.
 */
using UnityEngine;

public class TransferAIC : AIController
{
    public bool transferAttcak = true;
}
