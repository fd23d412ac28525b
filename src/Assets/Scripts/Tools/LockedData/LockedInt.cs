namespace Assets.Scripts.Tools.LockedData
{
    using System;

    // An int kept XOR-masked with a per-instance random key, so the plain value is not found in memory.
    public class LockedInt
    {
        private readonly int _key = Random.Shared.Next(int.MinValue, int.MaxValue);
        private int _masked;

        public LockedInt()
        {
            _masked = _key;
        }

        public int Value
        {
            get { return _masked ^ _key; }
            set { _masked = value ^ _key; }
        }
    }
}
