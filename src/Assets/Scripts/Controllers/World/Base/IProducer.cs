/*
 * A producer keeps a list of items with counts and makes an ItemHolder from one entry, its index
 * and a count.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    public interface IProducer
    {
        List<KeyValuePair<ItemBase, int>> Products { get; set; }
        int ProductSize { get; set; }
        ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count);
    }
}
