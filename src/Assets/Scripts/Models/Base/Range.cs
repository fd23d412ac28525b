/*
 * Integer Min and Max pair; nothing here keeps Min at or below Max.
 */
using System;

namespace Assets.Scripts.Models.Base
{
    public class Range
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }
}
