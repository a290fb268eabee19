/*
 * Draws a row of icons as rounded 46-pixel white tiles spaced 57 pixels apart and lets the user
 * pick one by clicking. Icons come from AddBitmap (a bitmap with a resource string) or
 * InsertFileIcon (a file's icon, which becomes selected), and RemoveFileIcon drops the first entry
 * that has a file path. The mouse handlers keep the pressed, hovered and selected indices that
 * Paint reads to choose each tile's border. Resource and FileName report on the selected entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace ValdaLin.Control
{
	public class UBIconChooser : UserControl
	{
		public UBIconChooser()
		{
			InitializeComponent();
			// Matches the 46-pixel tile height rather than the 56 set in InitializeComponent.
			this.Height = 46;
		}

		public String Resource
		{
			get
			{
				if ( m_selectIndex != -1 )
					return m_icons[m_selectIndex].resource;
				return "";
			}
		}

		public String FileName
		{
			get
			{
				// AddBitmap never sets file, so for those entries this returns null rather than an
				// empty string.
				if ( m_selectIndex != -1 )
					return m_icons[m_selectIndex].file;
				return "";
			}
		}

		private void UBIconChooser_Paint( object sender, PaintEventArgs e )
		{
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;	//more readable
			e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
			e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			SolidBrush 	fillBrush = new SolidBrush( Color.FromArgb( 255, 255, 255 ) );
			Pen				borderPen = new Pen( UBControl.borderColor );
			Pen				controlBorderPen = new Pen( UBControl.controlActiveBackColor, 2.0f );

			for ( int i = 0; i < m_icons.Count; i++ )
			{
				// Tile i starts at x = i*57; for example, i = 2 spans 114 to 160, leaving an
				// 11-pixel gap before the next tile.
				RectangleF rc = new RectangleF( i*57.0f, 0.0f, 46, 46 );
				GraphicsPath path = UBControl.GetRoundRect( rc, 4.0f );
				e.Graphics.FillPath( fillBrush, path );
				if ( m_selectIndex == i || m_downIndex == i || m_overIndex == i )
				{
					// Insetting by one pixel keeps most of the 2-pixel highlight pen inside the
					// tile.
					rc.Inflate( -1, -1 );
					GraphicsPath path2 = UBControl.GetRoundRect( rc, 4.0f );
					e.Graphics.DrawPath( controlBorderPen, path2 );
					path2.Dispose();
				}
				else
					e.Graphics.DrawPath( borderPen, path );

				RectangleF rc2 = rc;
				// Centers the bitmap in the tile; a 32-pixel bitmap in a 46-pixel tile is offset
				// by 23 - 16 = 7.
				rc2.X += rc2.Width/2.0f - m_icons[i].bitmap.Width/2.0f;
				rc2.Y += rc2.Height/2.0f - m_icons[i].bitmap.Height/2.0f;
				rc2.Width = m_icons[i].bitmap.Width;
				rc2.Height = m_icons[i].bitmap.Height;
				e.Graphics.DrawImage( m_icons[i].bitmap, (int)rc2.X, (int)rc2.Y, (int)rc2.Width, (int)rc2.Height );

				path.Dispose();
			}

			fillBrush.Dispose();
			borderPen.Dispose();
			controlBorderPen.Dispose();
		}

		private void UBIconChooser_MouseDown( object sender, MouseEventArgs e )
		{
			m_downIndex = -1;
			// Integer division picks the slot, and the rectangle test rejects the gaps: x = 120
			// gives slot 2 (114 to 160) and is a hit, while x = 50 gives slot 0 but falls outside
			// 0 to 46.
			int iItem = (int)(e.X - m_left) / 57;
			RectangleF rc = new RectangleF( iItem*57.0f, 0.0f, 46, 46 );
			if ( rc.Contains( e.X, e.Y ) && iItem >= 0 && iItem < m_icons.Count )
			{
				m_downIndex = iItem;
			}
			Refresh();
		}

		private void UBIconChooser_MouseUp( object sender, MouseEventArgs e )
		{
			int iItem = (int)(e.X - m_left) / 57;
			RectangleF rc = new RectangleF( iItem*57.0f, 0.0f, 46, 46 );
			if ( rc.Contains( e.X, e.Y ) && iItem >= 0 && iItem < m_icons.Count )
			{
				// A tile is selected only when press and release land on the same tile, so
				// dragging off a tile cancels the click.
				if ( m_downIndex == iItem )
				{
					m_selectIndex = iItem;
				}
			}
			m_downIndex = -1;
			Refresh();
		}

		private void UBIconChooser_MouseMove( object sender, MouseEventArgs e )
		{
			m_overIndex = -1;
			int iItem = (int)(e.X - m_left) / 57;
			RectangleF rc = new RectangleF( iItem*57.0f, 0.0f, 46, 46 );
			if ( rc.Contains( e.X, e.Y ) && iItem >= 0 && iItem < m_icons.Count )
			{
				m_overIndex = iItem;
			}
			Refresh();
		}

		public void AddBitmap( Bitmap bitmap, String resource )
		{
			ResInfo info = new ResInfo();
			info.bitmap = bitmap;
			info.resource = resource;

			m_icons.Add( info );

			RefreshLayout();
		}

		public void InsertFileIcon( int index, String file )
		{
			if ( File.Exists( file ) == true )
			{
				ResInfo info = new ResInfo();
				info.bitmap = UBFile.GetFileIcon( file );
				info.resource = "";
				info.file = file;

				m_icons.Insert( index, info );
				// Inserting moves the selection to the new icon. The index must be in 0..Count, or
				// List.Insert throws. A path that does not exist is ignored.
				m_selectIndex = index;

				RefreshLayout();
			}
		}

		protected virtual void RefreshLayout()
		{
		}

		public void RemoveFileIcon()
		{
			// If no entry has a file, FirstOrDefault returns a default ResInfo with null fields,
			// and the selection is only adjusted when IndexOf finds it.
			ResInfo info = m_icons.FirstOrDefault( x => !String.IsNullOrEmpty( x.file ) );
			int removed = m_icons.IndexOf( info );
			m_icons.Remove( info );
			if ( removed != -1 )
			{
				// Keeps the selection on the same icon. For example, selected 3 and removed 1
				// gives 2.
				if ( m_selectIndex == removed )
					m_selectIndex = -1;
				else if ( m_selectIndex > removed )
					m_selectIndex--;
			}
		}

		private void UBIconChooser_MouseLeave( object sender, EventArgs e )
		{
			// Clearing the press means a button released after leaving cannot select anything.
			m_overIndex = -1;
			m_downIndex = -1;
			Refresh();
		}
		#region Component Designer generated code

		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		///     Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// UBIconChooser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 7F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "UBIconChooser";
			this.Size = new System.Drawing.Size( 239, 56 );
			this.Paint += new System.Windows.Forms.PaintEventHandler( this.UBIconChooser_Paint );
			this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.UBIconChooser_MouseDown );
			this.MouseLeave += new System.EventHandler( this.UBIconChooser_MouseLeave );
			this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.UBIconChooser_MouseMove );
			this.MouseUp += new System.Windows.Forms.MouseEventHandler( this.UBIconChooser_MouseUp );
			this.ResumeLayout( false );
		}

		#endregion

		#region Member Variable

		/// <summary>
		/// One tile's data; a non-empty file marks an entry added by InsertFileIcon.
		/// </summary>
		protected struct ResInfo
		{
			public Bitmap bitmap;
			public String resource;
			public String file;
		}

		protected List<ResInfo> m_icons = new List<ResInfo>();
		protected int m_downIndex = -1;
		protected int m_overIndex = -1;
		protected int m_selectIndex = -1;
		protected float m_left;
		protected UBCursor m_cursor = new UBCursor();

		#endregion
	};
}
