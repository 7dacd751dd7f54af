/*
 * Holds one seat's drawing transform, display state and database keys, and exposes them to COM
 * through an auto-dual class interface. The six transform fields define a 2D affine matrix that
 * places the seat's image, centred on its own origin, in room coordinates. The matrix methods and
 * Contains scale that transform by the owning Salle's FacteurSalle, so Salle must be set before
 * any of them runs. GetMatrix() and Contains cache their matrices on first use, so setData should
 * be called before either. Hit testing maps a point into the seat's local space and tests it
 * against the image rectangle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Net.Mail;
using System.Drawing.Drawing2D;

namespace Norvatro.VB6.Plan
{
/// <summary>
/// The fixed Guid keeps the COM class identity stable across registrations, and AutoDual generates
/// a dual interface so late-bound COM clients can also reach the public fields and methods.
/// </summary>
[Guid("2BF16A40-56E7-493d-9279-66E4106376D5")]
[ClassInterface(ClassInterfaceType.AutoDual)]
public class SiegeData: ISiegeData
{
    /*************************ATTRIBUTE*******************************/
    //draw info
    public float m00, m01, m10, m11, x, y;

    public Color couleurSerie;

    //repr info
    public Color couleurContingent;
    public int contingentIndex;

    public int typeImageContingent;
    public int typeFauteuil;

    /// <summary>
    /// Starts as Rectangle.Empty from the constructor; nothing in this class recomputes it.
    /// </summary>
    public Rectangle boundingBox;

    /// <summary>
    /// Each ...ArrayIndex starts at -1 in the constructor, so -1 reads as "no entry in that array".
    /// </summary>
    public int fauteuilArrayIndex;
    public int strapontinArrayIndex;
    public int FnacArrayIndex;
    public int HandicArrayIndex;
    public int WebArrayIndex;
    public int SelectionArrayIndex;
    public int InvalideArrayIndex;
    public int EditeArrayIndex;
    public int EnCoursArrayIndex;
    public int EuroArrayIndex;
    public int ExporteArrayIndex;
    public int AccesArrayIndex;
    public int IndispArrayIndex;
    public int ReserveArrayIndex;

    //perf info
    public int Index;

    //Persistence
    protected string libelleEtage, libelleDenomination, libelleSerie, libelleContingent, numeroPlace;
    /// <summary>
    /// The cle_ keys set in the constructor start at -1 as a "no key" sentinel; statut,
    /// cle_Reservation, cle_LigneReservation and cle_Poste are not set there and stay 0.
    /// </summary>
    protected int cle_PlaceRep, statut, cle_etage, cle_denomination, cle_PointAcces, cle_serie, cle_contingent, cle_bloc;
    protected int numeroDeRang, numeroDansRang;
    protected string libelleZone, numeroBis;
    protected int cle_place, cle_Reservation, cle_LigneReservation, cle_Poste;
    public int cle_Image;

    public Contingent contingent;
    protected bool acces = false;

    /// <summary>
    /// Supplies FacteurSalle to the scaled matrix methods and to Contains, which dereference it
    /// without a null check.
    /// </summary>
    private Salle salle;

    /*************************CONSTRUCTEUR*******************************/
    public SiegeData()
    {
        // Sets every array index and most keys to -1, and clears the labels to null, so an
        // unloaded seat can be told apart from one whose key is 0.
        contingentIndex = -1;
        fauteuilArrayIndex = -1;
        strapontinArrayIndex = -1;
        EditeArrayIndex = -1;
        EnCoursArrayIndex = -1;
        EuroArrayIndex = -1;
        ExporteArrayIndex = -1;
        AccesArrayIndex = -1;
        FnacArrayIndex = -1;
        HandicArrayIndex = -1;
        IndispArrayIndex = -1;
        ReserveArrayIndex = -1;
        WebArrayIndex = -1;
        SelectionArrayIndex = -1;
        InvalideArrayIndex = -1;

        this.libelleDenomination = null;
        this.libelleEtage = null;
        this.libelleSerie = null;
        this.libelleContingent = null;
        this.numeroPlace = null;
        this.libelleZone = null;
        this.numeroBis = null;

        this.cle_serie = -1;
        this.cle_contingent = -1;
        this.cle_etage = -1;
        this.cle_place = -1;
        this.cle_denomination = -1;
        this.cle_PointAcces = -1;
        this.cle_PlaceRep = -1;
        this.cle_bloc = -1;
        this.cle_Image = -1;

        this.acces = false;

        boundingBox = Rectangle.Empty;
    }

    /// <summary>
    /// Must be assigned before GetMatrix with arguments, GetMatrixNoRotation, GetBoundingBox or
    /// Contains with a new image size is called.
    /// </summary>
    public Salle Salle
    {
        get
        {
            return salle;
        }
        set
        {
            salle = value;
        }
    }

    public int Cle_Poste
    {
        get
        {
            return cle_Poste;
        }
        set
        {
            cle_Poste = value;
        }
    }
    public int Cle_Bloc
    {
        get
        {
            return cle_bloc;
        }
        set
        {
            cle_bloc = value;
        }
    }
    public string LibelleEtage
    {
        get
        {
            return libelleEtage;
        }
        set
        {
            libelleEtage = value;
        }
    }
    public string LibelleDenomination
    {
        get
        {
            return libelleDenomination;
        }
        set
        {
            libelleDenomination = value;
        }
    }

    public string LibelleSerie
    {
        get
        {
            return libelleSerie;
        }
        set
        {
            libelleSerie = value;
        }
    }

    public string LibelleContingent
    {
        get
        {
            return libelleContingent;
        }
        set
        {
            libelleContingent = value;
        }
    }

    public string NumeroPlace
    {
        get
        {
            return numeroPlace;
        }
        set
        {
            numeroPlace = value;
        }
    }

    public int Cle_PlaceRep
    {
        get
        {
            return cle_PlaceRep;
        }
        set
        {
            cle_PlaceRep = value;
        }
    }

    public int Statut
    {
        get
        {
            return statut;
        }
        set
        {
            statut = value;
        }
    }

    public int Cle_etage
    {
        get
        {
            return cle_etage;
        }
        set
        {
            cle_etage = value;
        }
    }

    public int Cle_denomination
    {
        get
        {
            return cle_denomination;
        }
        set
        {
            cle_denomination = value;
        }
    }

    public int Cle_PointAcces
    {
        get
        {
            return cle_PointAcces;
        }
        set
        {
            cle_PointAcces = value;
        }
    }

    public int Cle_serie
    {
        get
        {
            return cle_serie;
        }
        set
        {
            cle_serie = value;
        }
    }

    public int Cle_Image
    {
        get
        {
            return cle_Image;
        }
        set
        {
            cle_Image = value;
        }
    }

    public int Cle_contingent
    {
        get
        {
            return cle_contingent;
        }
        set
        {
            cle_contingent = value;
        }
    }

    public int NumeroDeRang
    {
        get
        {
            return numeroDeRang;
        }
        set
        {
            numeroDeRang = value;
        }
    }

    public int NumeroDansRang
    {
        get
        {
            return numeroDansRang;
        }
        set
        {
            numeroDansRang = value;
        }
    }

    public string LibelleZone
    {
        get
        {
            return libelleZone;
        }
        set
        {
            libelleZone = value;
        }
    }

    public string NumeroBis
    {
        get
        {
            return numeroBis;
        }
        set
        {
            numeroBis = value;
        }
    }

    public int Cle_place
    {
        get
        {
            return cle_place;
        }
        set
        {
            cle_place = value;
        }
    }
    public int Cle_Reservation
    {
        get
        {
            return cle_Reservation;
        }
        set
        {
            cle_Reservation = value;
        }
    }
    public int Cle_LigneReservation
    {
        get
        {
            return cle_LigneReservation;
        }
        set
        {
            cle_LigneReservation = value;
        }
    }

    public bool Acces
    {
        get
        {
            return acces;
        }
        set
        {
            acces = value;
        }
    }

    /// <summary>
    /// Inverse of the unscaled seat matrix, built by the first Contains call and reused by every
    /// later call.
    /// </summary>
    Matrix matrixContains;
    /// <summary>
    /// These start at 0, so a first call with a 0×0 image keeps the default empty rectContains, and
    /// no point is inside it.
    /// </summary>
    int lastContainsImageWidth = 0, lastContainsImageHeight = 0;
    RectangleF rectContains;
    /// <summary>
    /// Maps the point into the seat's local space and tests it against an image-sized rectangle
    /// centred on the origin. The rectangle is rebuilt only when the image size differs from the
    /// previous call.
    /// </summary>
    public Boolean Contains(
        PointF pointToCheck, int imageWidth, int imageHeight)
    {
        if (matrixContains == null)
        {
            // A copy of the cached instance GetMatrix() returns; Invert below changes only the
            // copy.
            matrixContains = GetMatrix().Clone();
            matrixContains.Invert();
        }
        // TransformPoints works in place on an array, so the point is wrapped in a one-element
        // array and read back from index 0.
        PointF[] point = new PointF[] { pointToCheck };
        matrixContains.TransformPoints(point);
        if (imageWidth != lastContainsImageWidth ||
            imageHeight != lastContainsImageHeight)
        {
            // Example: a 20×10 image with FacteurSalle 0.5 gives w = 10 and h = 5, so the
            // rectangle is (-5, -2.5, 10, 5) and a local point (3, 2) lies inside.
            float w = imageWidth * salle.FacteurSalle;
            float h = imageHeight * salle.FacteurSalle;
            rectContains =
                new RectangleF(-w / 2, -h / 2, w, h);
            lastContainsImageWidth = imageWidth;
            lastContainsImageHeight = imageHeight;
        }
        return rectContains.Contains(point[0]);
    }

    /// <summary>
    /// Returns a new matrix each call, and the caller owns it. The rotation and scale terms are
    /// multiplied by FacteurSalle, and the translation is x*factorx + xOffset; for example, x =
    /// 100, factorx = 2 and xOffset = 10 give dx = 210.
    /// </summary>
    public Matrix GetMatrix(
        float factorx, float factory, float xOffset, float yOffset)
    {
        return new Matrix(
            m00 * salle.FacteurSalle, m01 * salle.FacteurSalle,
            m10 * salle.FacteurSalle, m11 * salle.FacteurSalle,
            (float)x * factorx + xOffset, (float)y * factory + yOffset);
    }

    Matrix matrix;

    /// <summary>
    /// Built from the raw fields without FacteurSalle, then cached. Later setData calls do not
    /// change the cached instance.
    /// </summary>
    public Matrix GetMatrix()
    {
        if (matrix == null)
        {
            if (m10 * m10 < 0) //mirror
                matrix = new Matrix(-m00, m01, -m10, m11, x, y);

            matrix = new Matrix(m00, m01, m10, m11, x, y);
        }
        return matrix;
    }

    /// <summary>
    /// Same translation as the scaled GetMatrix, but with a uniform FacteurSalle scale and no
    /// rotation or shear.
    /// </summary>
    public Matrix GetMatrixNoRotation(
        float factorx, float factory, float xOffset, float yOffset)
    {
        return new Matrix(1 * salle.FacteurSalle, 0, 0,
      1 * salle.FacteurSalle, (float)x * factorx + xOffset, (float)y * factory + yOffset);
    }

    /// <summary>
    /// Returns the axis-aligned rectangle around the seat image after the scaled transform, so a
    /// rotated seat gets a larger box than its image.
    /// </summary>
    public Rectangle GetBoundingBox(float factorx, float factory,
        float xOffset, float yOffset, int imageWidth, int imageHeight)
    {
        Point[] point = new Point[4];
        // Corners come from integer halves, so an odd size loses a pixel; for example, a width of
        // 21 gives corners at -10 and 10.
        point[0] = new Point(-imageWidth/ 2, -imageHeight/2);
        point[1] = new Point(imageWidth / 2, -imageHeight / 2);
        point[2] = new Point(-imageWidth / 2, imageHeight / 2);
        point[3] = new Point(imageWidth / 2, imageHeight / 2);

        Matrix m = GetMatrix(factorx, factory, xOffset, yOffset);
        // Transforming a Point array rounds each result back to integers.
        m.TransformPoints(point);

        // The four corners are compared explicitly because, after rotation or mirroring, any of
        // them can be the extreme one.
        int xmin = Math.Min(Math.Min(Math.Min(point[0].X, point[1].X),
            point[2].X), point[3].X);
        int xmax = Math.Max(Math.Max(Math.Max(point[0].X, point[1].X),
            point[2].X), point[3].X);
        int ymin = Math.Min(Math.Min(Math.Min(point[0].Y, point[1].Y),
            point[2].Y), point[3].Y);
        int ymax = Math.Max(Math.Max(Math.Max(point[0].Y, point[1].Y),
            point[2].Y), point[3].Y);

        // Example: a 20×10 image with an identity seat matrix, FacteurSalle 1, x = 50, y = 30,
        // unit factors and zero offsets gives (40, 25, 20, 10).
        return new Rectangle(xmin, ymin, xmax - xmin, ymax - ymin); 
    }

    /// <summary>
    /// Sets only the transform fields; the matrices cached by GetMatrix() and Contains are not
    /// rebuilt.
    /// </summary>
    public void setData(float m00, float m01, float m10, float m11, float x, float y)
    {
        this.x = x; this.y = y;
        this.m00 = m00; this.m01 = m01; this.m10 = m10; this.m11 = m11;
    }

    /// <summary>
    /// The registration tool calls this while registering the assembly for COM, and the work is
    /// passed to the shared ComUtils helper with this type.
    /// </summary>
    [ComRegisterFunction()]
    private static void ComRegister(Type t)
    {
        Common.Interop.ComUtils.ComRegister(t);
    }

    /// <summary>
    /// The counterpart called during unregistration, which also delegates to ComUtils.
    /// </summary>
    [ComUnregisterFunction()]
    private static void ComUnregister(Type t)
    {
        Common.Interop.ComUtils.ComUnregister(t);
    }

}
}
