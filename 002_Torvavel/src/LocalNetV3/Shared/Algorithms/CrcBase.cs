/*
 * Computes a table-driven CRC whose width, polynomial, initial value, input and output reflection
 * and final XOR come from protected fields. The constructor first calls the subclass's Init to set
 * those fields. It then derives the mask, the top bit, the 256-entry lookup table and both forms
 * of the initial value, and ends with Reset. Add feeds bytes into the register, and Value
 * finalizes it.
 */
namespace Torvavel.LocalNetV3.Shared.Algorithms {
	public abstract class CrcBase {

		protected ulong polynom = 0x1021;
		protected int direct = 1;
		protected ulong crcinit = 0xFFFF;

		protected ulong crcxor = 0;

		protected int refin = 0;
		protected int refout = 0;
		protected int order = 16;
		protected ulong crc;

		private ulong[] crctab = new ulong[256];
		private ulong crcmask;
		private ulong crchighbit;
		private ulong crcinit_direct;
		private ulong crcinit_nondirect;


		public CrcBase() {
			Init();

			// The mask is built in two steps so that order 64 yields all ones without shifting by
			// 64; order 16 gives (0x7FFF << 1) | 1 = 0xFFFF.
			crcmask = (((((ulong)1 << (order - 1)) - 1) << 1) | 1);
			crchighbit = ((ulong)1 << (order - 1));
	
			generate_crc_table();

			// With direct 0, crcinit is taken as the nondirect value and pushed through order
			// shift-and-XOR steps to get the direct start value; otherwise the same steps are run
			// backwards.
			if (direct == 0) {

				crcinit_nondirect = crcinit;
				ulong crc = crcinit;
				for (int i = 0; i < order; i++) { 
					ulong bit = crc & crchighbit;
					crc<<= 1;
					if (bit != 0) crc^= polynom;
				}  
				crc&= crcmask;
				crcinit_direct = crc;
				
			} else {

				crcinit_direct = crcinit;
				crc = crcinit;
				
				for (int i = 0; i < order; i++) {
					ulong bit = crc & 1;
					if (bit != 0) crc^= polynom;
					crc>>= 1;
					if (bit != 0) crc|= crchighbit;
				}
				crcinit_nondirect = crc;
			}

			Reset();
		}

		public abstract void Init();

		public void Reset() {
			crc = crcinit_direct;
			
			if (refin != 0) crc = reflect(crc, order);
		}

		public void Add(byte[] p) {

		
			// Bits shifted past order stay in the register, because only the table index is masked
			// here; Value applies crcmask to the result.
			if (refin == 0) 
				for (int i = 0; i < p.Length; i++) 
					crc = (crc << 8) ^ crctab[(crc>>(order - 8)) & 0xff ^ p[i]];
			else
				for (int i = 0; i < p.Length; i++) 
					crc = (crc >> 8) ^ crctab[(crc & 0xff ) ^ p[i]];
		}

		public void Add(byte p) {
			if (refin == 0) 
				crc = (crc << 8) ^ crctab[(crc>>(order - 8)) & 0xff ^ p];
			else
				crc = (crc >> 8) ^ crctab[(crc & 0xff ) ^ p];
		}

		public ulong Value {
			get { 
				if ((refout ^ refin) !=0) {
					crc = reflect(crc, order);		
				}


				crc^= crcxor;
				crc&= crcmask;
				return(crc);
			} 
		}

		/// <summary>
		/// Reverses the low bitnum bits and drops any higher ones, e.g. reflect(0b001, 3) = 0b100.
		/// </summary>
		private ulong reflect(ulong crc, int bitnum) {

			ulong i;
			ulong j=1, crcout=0;
			
			for (i = ((ulong)1<<(bitnum-1)); i != 0; i >>= 1) {
				if((crc&i)!=0) crcout |= j;
				j<<= 1;
			}

			return(crcout);
		}

	
		private void generate_crc_table() {
		  	 
			for(int i = 0; i < 256; i++) {
				int j;
				ulong bit;
				
				ulong c = (ulong)i;
				
				if (refin!=0) c = reflect(c, 8);
				c <<= order - 8;

				for (j = 0; j < 8; j++) {
				  	
					bit = c & crchighbit;
					c<<= 1;
					if (bit != 0) c^= polynom;
				}
				
				if (refin!=0) c = reflect(c, order);

				c&= crcmask;

				crctab[i] = c;
			}
		}
	}
}
