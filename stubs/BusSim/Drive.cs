// Stands in for one drive on the bus: its address, its travel (computed from the clock when a
// message comes), its stored positions and its parameter values.
using System;
using System.Collections.Generic;

namespace BusSim
{
	class Drive
	{
		const double Speed = 6553.5;	// counts per second: the full range 0..65535 in 10 s
		const int StepCounts = 100;	// counts per step unit of 2 degrees

		public uint Id;
		public byte Manu, Type, Slave;
		public bool Error;
		public ushort Pos1, Pos2;
		public int Dir;	// 0 stopped, 1 up (toward 65535), -1 down
		public Dictionary<uint, uint> Values = new Dictionary<uint, uint>();
		public Dictionary<uint, uint> Max = new Dictionary<uint, uint>();
		double _pos, _goal;
		DateTime _time = DateTime.Now;

		public ushort Pos {
			get { return (ushort)Math.Round(_pos); }
			set { _pos = value; }
		}

		public void Update()
		{
			DateTime now = DateTime.Now;
			if (Dir != 0) {
				_pos += Dir * Speed * (now - _time).TotalSeconds;
				if ((Dir > 0 && _pos >= _goal) || (Dir < 0 && _pos <= _goal)) {
					_pos = _goal;
					Dir = 0;
				}
			}
			_time = now;
		}

		public void Goto(double goal)
		{
			_goal = Math.Max(0, Math.Min(65535, goal));
			Dir = Math.Sign(_goal - _pos);
		}

		/// <summary>Runs up (dir 1) or down (-1) by steps units of 2 degrees, or to the end for steps -1.</summary>
		public void Run(int dir, int steps)
		{
			Goto(steps < 0 ? (dir > 0 ? 65535 : 0) : _pos + dir * steps * StepCounts);
		}
	}
}
