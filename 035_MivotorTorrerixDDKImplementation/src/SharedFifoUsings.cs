// Most files of this part use the shared-FIFO types (SharedFifo, FifoElement, the *FE elements) without importing
// their namespaces, which only some files name; these imports stand for the ones the other files lost.
global using SharedFifoAPI;
global using SharedFifoAccess;
global using Mivotor.Torrerix.SharedFifoNameSpace;
global using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
